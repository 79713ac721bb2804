/*
 * Holds a list of ModelContractDetail rows plus three totals, tongHopDong, tongTienNoChuaTinhLai
 * and tongTienNoDaTinhLai, as public fields; none of them is computed here.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace CamDo.Models
{
    public class ViewModelContactDetail
    {
        public List<ModelContractDetail> contracts;

        public int tongHopDong;

        public double tongTienNoChuaTinhLai;

        public double tongTienNoDaTinhLai;
    }
}

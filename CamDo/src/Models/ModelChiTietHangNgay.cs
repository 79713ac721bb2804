/*
 * Pairs one Bill with a separate loaiPhieu string, labelled as the kind of bill, so that a single
 * view or form can bind both together.
 */
using Microsoft.AspNetCore.Http;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CamDo.Models
{
    public class ModelChiTietHangNgay
    {
        public Bill bill { set; get; }

        [Display(Name = "Loại phiếu")]
        public string loaiPhieu { set; get; }
    }
}

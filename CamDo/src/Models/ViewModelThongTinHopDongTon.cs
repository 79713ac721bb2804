/*
 * Gathers four summary figures for one view: the current balance, the count of contracts not yet
 * closed, their total value and their total fee per day. The constructor reads each figure once
 * from clsContract, so the object is a snapshot taken when it is built.
 */
using CamDo.Class;
using System.ComponentModel.DataAnnotations;

namespace CamDo.Models
{
    public class ViewModelThongTinHopDongTon
    {
        [Display(Name = "Số dư hiện tại")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:n0} VNĐ" )]
        public double soDuHienTai { set; get; }

        /// <summary>
        /// The format {0:n00} parses as precision 0, the same as n0, so 1234 appears as 1,234 in an
        /// English culture.
        /// </summary>
        [Display(Name = "Tổng HĐ chưa thanh lý")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:n00}")]
        public int tongHopDong { set; get; }

        [Display(Name = "Tổng số tiền HĐ chưa thanh lý")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:n0} VNĐ")]
        public double tongGiaTriHopDong { set; get; }

        [Display(Name = "Tổng phí HĐ/ngày")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:n0} VNĐ")]
        public double tongPhiHopDong { set; get; }

        /// <summary>
        /// There is no parameterless constructor, so this type is always built from a clsContract,
        /// and the four TB_ calls run in the order shown.
        /// </summary>
        public ViewModelThongTinHopDongTon(clsContract contract)
        {
            soDuHienTai = contract.TB_SoDuHienTai();
            tongHopDong = contract.TB_TongHopDong();
            tongGiaTriHopDong = contract.TB_TongGiaTriHopDong();
            tongPhiHopDong = contract.TB_TongPhiHopDong();
        }
    }
}

/*
 * Wraps one Contract together with figures computed elsewhere for display: the value including
 * fees, the due date, a day count, the fee per day and the days late. The numbers are formatted
 * with grouping and no decimals, and the date as dd/MM/yyyy. The class only holds these values and
 * derives none of them from contract.
 */
using CamDo.Class;
using System;
using System.ComponentModel.DataAnnotations;

namespace CamDo.Models
{
    public class ModelContractDetail
    {
        // chi tiet hop dong
        public Contract contract { set; get; }

        [Display(Name = "Giá trị HĐ+Phí")]
        [DisplayFormat(DataFormatString = "{0:n0}")]
        public double thanhTien { set; get; }

        [Display(Name = "Đến hạn")]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}")]
        public DateTime ngayDenHan { get; set; }

        /// <summary>
        /// ngayConLai and soNgayCham are whole days; anything that fills them decides their sign
        /// and how to round.
        /// </summary>
        [Display(Name = "Số ngày")]
        [DisplayFormat(DataFormatString = "{0:n0}")]
        public int ngayConLai { set; get; }

        [Display(Name = "Phí/ngày")]
        [DisplayFormat(DataFormatString = "{0:n0}")]
        public double phiTheoNgay { set; get; }

        [Display(Name = "Số ngày chậm")]
        [DisplayFormat(DataFormatString = "{0:n0}")]
        public int soNgayCham { set; get; }
    }
}

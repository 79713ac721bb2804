/*
 * Describes one bill record: an amount, a required type, an optional note, the contract id and
 * user name it belongs to, and its creation, update and deletion dates. The Display and
 * DisplayFormat attributes supply the Vietnamese labels and formats that views use.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CamDo.Models
{
    public class Bill
    {
        [Key]
        [Display(Name = "Mã phiếu")]
        public int id { get; set; }

        /// <summary>
        /// money is shown and edited with {0:n0}, which groups digits and drops decimals, so
        /// 1234567.8 appears as 1,234,568 in an English culture.
        /// </summary>
        [Required]
        [Display(Name = "Số tiền")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:n0}")]
        public double money { get; set; }

        [Display(Name = "Ghi chú")]
        public string note { get; set; }

        [Required]
        [Display(Name = "Loại chi phí")]
        public String type { get; set; }

        [Display(Name = "Mã hợp đồng")]
        public int id_contract { get; set; }

        [Display(Name = "Nhân viên")]
        public string userName { get; set; }
        
        [Display(Name = "Ngày tạo")]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}")]
        public DateTime created_at { get; set; }
        [Display(Name = "Ngày cập nhật")]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}")]
        public DateTime updated_at { get; set; }
        /// <summary>
        /// The dates are non-nullable DateTime, so one never set holds DateTime.MinValue rather
        /// than null.
        /// </summary>
        [Display(Name = "Ngày xóa")]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}")]
        public DateTime deleted_at { get; set; }
    }
}

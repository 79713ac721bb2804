/*
 * Defines a contract in two layers. ContractMoreInfo holds the family phone number and the device
 * fields, each with form validation messages. Contract inherits them and adds the key, type,
 * amount, percent, number of days, payment interval, customer, user name, note and its dates.
 * Every Contract therefore carries the extra contact and device data and is validated with it.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CamDo.Models
{
    public class ContractMoreInfo
    {
        /// <summary>
        /// RegularExpression must match the whole value, so only digit strings pass; StringLength
        /// caps the length at 10 characters.
        /// </summary>
        [Display(Name = "Số ĐT gia đình")]
        [Required(ErrorMessage = "Nhập điện thoại")]
        [RegularExpression(@"[0-9]+", ErrorMessage = "Sai định dạng")]
        [StringLength(10, ErrorMessage = "Chỉ nhập 10 chữ số")]
        public string morePhone { get; set; }

        [Display(Name = "Thiết bị")]
        [Required(ErrorMessage = "Nhập tên thiết bị")]
        public string deviceName { get; set; }

        [Display(Name = "Chi tiết")]
        [Required(ErrorMessage = "Nhập chi tiết thiết bị")]
        public string deviceDetail { get; set; }
    }

    public class Contract: ContractMoreInfo
    {
        [Key]
        [Display(Name = "Mã HĐ")]
        public int id { get; set; }

        [Display(Name = "Loại HĐ")]
        public string type { get; set; }

        [Display(Name = "Số tiền")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:n0}")]
        public double money { get; set; }

        /// <summary>
        /// percent is a double but is displayed with {0:n0}, so any fraction is rounded away on
        /// screen, for example 2.5 may appear as 3.
        /// </summary>
        [Display(Name = "LXuất")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:n0}")]
        public double percent { get; set; }

        /// <summary>
        /// The default of 1 sits inside the 1 to 365 Range, so a new Contract passes validation
        /// before the user changes it.
        /// </summary>
        [Display(Name = "Số ngày thuê")]
        [Range(1, 365, ErrorMessage = "Từ 1 đến 365 ngày")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:n0}")]
        public int numberDay { get; set; } = 1;

        /// <summary>
        /// paymentDate is a count in the range 1 to 30, not a calendar date; its default of 1 also
        /// passes the Range check.
        /// </summary>
        [Display(Name = "Khoảng ngày thanh toán")]
        [Range(1, 30, ErrorMessage = "Từ 1 đến 30")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:n0}")]
        public int paymentDate { get; set; } = 1;

        /// <summary>
        /// Navigation to the owning Customer; its contracts list is the other side of this link.
        /// </summary>
        public Customer customer { get; set; }

        [Display(Name = "Nhân viên")]
        public string userName { get; set; }

        [Display(Name = "Ghi chú")]
        public string note { get; set; }

        [Display(Name = "Ngày thuê")]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}")]
        public DateTime created_at { get; set; }
        [Display(Name = "Ngày xóa")]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}")]
        public DateTime deleted_at { get; set; }
        [Display(Name = "Ngày cập nhật")]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}")]
        public DateTime updated_at { get; set; }
        /// <summary>
        /// end_at is non-nullable, so a contract without this date holds DateTime.MinValue here.
        /// </summary>
        [Display(Name = "Ngày thanh lý")]
        [DisplayFormat(DataFormatString = "{0:dd/MM/yyyy}")]
        public DateTime end_at { get; set; }
    }
}

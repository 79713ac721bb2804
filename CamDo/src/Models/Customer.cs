/*
 * Describes a customer: an identity card number, phone, full name and address, all required when a
 * form is validated, plus the list of that customer's contracts.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace CamDo.Models
{
    /// <summary>
    /// The string key is marked as generated by the database and is hidden from scaffolded forms,
    /// so views never ask for it.
    /// </summary>
    public class Customer
    {
        // Khóa chính
        [Key]
        [ScaffoldColumn(false)]
        [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
        public string id { get; set; }

        [Required(ErrorMessage = "Nhập CMND")]
        [Display(Name = "CNMD")]
        public string CMND { get; set; }

        /// <summary>
        /// The digit-only pattern must match the whole value, and the length is capped at 10
        /// characters.
        /// </summary>
        [Required(ErrorMessage = "Nhập điện thoại")]
        [Display(Name = "Điện thoại")]
        [RegularExpression(@"[0-9]+", ErrorMessage = "Sai định dạng")]
        [StringLength(10, ErrorMessage = "Chỉ nhập 10 chữ số")]
        public string phoneNumber { get; set; }
        
        [Required(ErrorMessage = "Nhập họ tên")]
        [Display(Name = "Họ tên")]
        public string fullName { get; set; }

        [Required(ErrorMessage = "Nhập địa chỉ")]
        [Display(Name = "Địa chỉ")]
        public string address { get; set; }
        /// <summary>
        /// Navigation to this customer's contracts; Contract.customer points back here.
        /// </summary>
        public List<Contract> contracts { get; set; }
    }
}

/*
 * Backs the contract forms with a customer, a contract and the contract-type choices. The
 * constructor taking a clsContract starts a new contract, while the one taking an id loads an
 * existing contract and its customer. ViewModelContract_ThanhLy adds the close-out figures, which
 * it computes through clsContract after the base constructor has loaded the contract.
 */
using CamDo.Class;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace CamDo.Models
{
    public class ViewModelContract
    {
        public Customer customer { set; get; }

        public Contract contract { set; get; }

        public List<SelectListItem> contractType { get; set; }

        /// <summary>
        /// The parameterless constructor leaves every member null, so contractType must be filled
        /// again before a view that needs it is shown.
        /// </summary>
        public ViewModelContract() { }
        public ViewModelContract(clsContract cls)
        {
            contractType = cls.getSelectListTypeContract();
            // A new contract is stamped with the current local time; numberDay and paymentDate
            // start at their default of 1.
            contract = new Contract() { created_at = DateTime.Now };
        }
        public ViewModelContract(int id_contract, clsContract cls)
        {
            // customer is taken from the loaded contract's customer navigation, so it holds only
            // what Detail filled in.
            Contract contract = cls.Detail(id_contract);

            customer = contract.customer;

            this.contract = contract;

            contractType = cls.getSelectListTypeContract();
        }
    }

    public class ViewModelContract_ThanhLy : ViewModelContract
    {
        [Display(Name = "Số ngày thực tế")]
        public int soNgayThucTe { get; set; }

        [Display(Name = "Tổng phí")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:n0}")]
        public double tongPhiTheoNgay { get; set; }

        [Display(Name = "Tổng thanh toán")]
        [Required(ErrorMessage = "Nhập tiền thanh toán")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:n0}")]
        public double tongTienThanhToan { get; set; }

        /// <summary>
        /// themPhi is a double and so is never null; Required adds no check here beyond what
        /// binding needs.
        /// </summary>
        [Display(Name = "Thêm phí khác")]
        [Required(ErrorMessage = "Nhập tiền thanh toán")]
        [DisplayFormat(ApplyFormatInEditMode = true, DataFormatString = "{0:n0}")]
        public double themPhi { get; set; }

        [Display(Name = "Trả đúng hạn")]
        public bool traDungHan { get; set; }

        [Display(Name = "Ghi chú")]
        public string note { get; set; }

        public ViewModelContract_ThanhLy() { }

        /// <summary>
        /// base(id, cls) runs first, so contract is loaded before the three ThanhLy calls read it;
        /// tongTienThanhToan starts with the computed total and stays editable in the form.
        /// </summary>
        public ViewModelContract_ThanhLy(int id, clsContract cls) : base(id, cls)
        {
            soNgayThucTe = cls.ThanhLy_SoNgayThucTe(contract);

            tongPhiTheoNgay = cls.ThanhLy_TongPhi(contract);

            tongTienThanhToan = cls.ThanhLy_TongPhaiTra(contract);
        }
    }
}

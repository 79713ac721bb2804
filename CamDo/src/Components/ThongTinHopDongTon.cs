/*
 * Renders the outstanding-contracts widget: the injected IContract is cast to clsContract and
 * handed to ViewModelThongTinHopDongTon, and that model goes to the default view.
 */
using Microsoft.AspNetCore.Mvc;
using CamDo.Class;
using CamDo.Models;

namespace CamDo.Components
{
    [ViewComponent]
    public class ThongTinHopDongTon : ViewComponent
    {
        clsContract _contract;
        public ThongTinHopDongTon(IContract contract)
        {
            _contract = (clsContract)contract;
        }
        public IViewComponentResult Invoke()
        {
            var model = new ViewModelThongTinHopDongTon(_contract);
            return View(model);
        }
    }
}

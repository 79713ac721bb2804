/*
 * Renders the current-balance widget by passing the result of clsContract.TB_SoDuHienTai to this
 * component's default view.
 */
using Microsoft.AspNetCore.Mvc;
using CamDo.Class;
namespace CamDo.Components
{
    [ViewComponent]
    public class SoDuHienTai : ViewComponent
    {
        clsContract _contract;
        public SoDuHienTai(IContract contract)
        {
            _contract = (clsContract)contract;
        }
        public IViewComponentResult Invoke()
        {
            var model = _contract.TB_SoDuHienTai();
            return View(model);
        }
    }
}

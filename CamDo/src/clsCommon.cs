/*
 * Holds ViewThanhLyStruct, a row of mostly preformatted string values for display, and clsCommon,
 * whose LamTronSo rounds an amount to a multiple of 500.
 */
using System;

namespace CamDo
{
    public struct ViewThanhLyStruct
    {
        public int idHopDong { set; get; }
        public String money { set; get; }
        public int days { set; get; }
        public String percent { set; get; }
        public String chenhLech { set; get; }
        public String sum { set; get; }
        public String createAt { set; get; }
    }
    public class clsCommon
    {
        public clsCommon()
        {
        }

        /// <summary>
        /// Math.Round here rounds halves to even, so 1250 gives 2.5 × 500 = 1000 while 1750 gives 4
        /// × 500 = 2000, and 1300 gives 1500.
        /// </summary>
        public double LamTronSo(double money)
        {
            return Math.Round(money / 500, 0) * 500;
        }
    }
}

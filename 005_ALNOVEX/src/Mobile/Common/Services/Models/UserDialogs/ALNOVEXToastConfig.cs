/*
 * Extends the Acr.UserDialogs toast config with font, alignment, height and margin settings. It
 * defaults to Regular weight, size 16 and centered label text.
 */
using Acr.UserDialogs;
using ALNOVEX.Mobile.Common.Services.Models.UserDialogs;
namespace ALNOVEX.Mobile.Common.Services.Models.UserDialogs
{
    public class ALNOVEXToastConfig : ToastConfig
    {
       public EnumALNOVEXToastConfigFontWeight FontWeight { get; set; } = EnumALNOVEXToastConfigFontWeight.Regular;

       public int FontSize { get; set; } = 16;

       public EnumTextAlignment LabelTextAlignment { get; set; } = EnumTextAlignment.Center;

       /// <summary>
       /// Height and each margin stay null until set, so an unset value can be told apart from
       /// zero.
       /// </summary>
       public int? Height { get; set; } = null;

       public int? BottomMargin { get; set; } = null;

       public int? RightMargin { get; set; } = null;

        public int? LeftMargin { get; set; } = null;

        public int? TopMargin { get; set; } = null;

        public ALNOVEXToastConfig(string message) : base(message)
        {
        }
    }
}

/*
 * A DatePicker subtype with no added members or behaviour of its own.
 */
using Xamarin.Forms;

namespace ALNOVEX.MobileIdentity
{

	public class BorderlessPicker : DatePicker
	{
		public BorderlessPicker()
		{
		}
	}
}

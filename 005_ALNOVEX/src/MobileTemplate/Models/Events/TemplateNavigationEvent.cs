/*
 * Declares a Prism pub-sub event for template navigation. The base argument carries only an
 * animation flag, and the derived argument adds the key of the page to open.
 */
using System;
using Prism.Events;

namespace ALNOVEX.MobileTemplate.Models.Events
{
	public class TemplateNavigationEvent : PubSubEvent<BaseTemplateNavigationEventArgs> 
	{
	}

	public class BaseTemplateNavigationEventArgs : EventArgs 
	{
		public bool IsAnimated { get; set; }
	}

	public class TemplateNavigationEventArgs : BaseTemplateNavigationEventArgs 
	{
		public TemplateNavigationEventArgs()
		{
			// The base class leaves the bool false, but this derived argument starts animated
			// unless a caller clears it.
			IsAnimated = true;
		}
		
		public string NavigateToPageKey { get; set; }
    }
}

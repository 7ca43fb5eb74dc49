namespace ALNOVEX.Mobile
{
	internal static class Constants
	{
		internal const string ResolutionGroupName = "SampleVendorEffects";
		internal const string DisableAutoCorrectEffect = nameof(DisableAutoCorrectEffect);
		
		/// <summary>
		/// With DisableAutoCorrectEffect, this returns
		/// "SampleVendorEffects.DisableAutoCorrectEffect".
		/// </summary>
		internal static string GetEffectName(string effect) => $"{ResolutionGroupName}.{effect}";
	}
}

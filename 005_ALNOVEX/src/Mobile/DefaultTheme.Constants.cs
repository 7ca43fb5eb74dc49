/*
 * Builds full platform effect names by prefixing an effect identifier with one shared resolution
 * group name.
 */
namespace ALNOVEX.Mobile
{
	internal static class Constants
	{
		internal const string ResolutionGroupName = "ALNOVEX.Mobile";
		internal const string DisableAutoCorrectEffect = nameof(DisableAutoCorrectEffect);
		
		/// <summary>
		/// With DisableAutoCorrectEffect, this returns
		/// "ALNOVEX.Mobile.DisableAutoCorrectEffect".
		/// </summary>
		internal static string GetEffectName(string effect) => $"{ResolutionGroupName}.{effect}";
	}
}

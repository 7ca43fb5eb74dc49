/*
 * Holds one setting: the folder path for provider images.
 */
using System;

namespace ALNOVEX.Connect.Models.Models.External.Promis
{
    [Serializable]
    public class ProviderConfig
    {
        public string ImagesFolderPath { get; set; }
    }
}

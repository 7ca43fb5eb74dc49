/*
 * A language as an integer id and a display name.
 */
using System;

namespace ALNOVEX.Connect.Models.Models.API.Languages
{
    [Serializable]
    public class Language
    {
        public int Id { get; set; }
        public string Name { get; set; }
    }
}

/*
 * A class timetable as a tree: a schedule URL holds classes, each class holds its days, and each
 * day holds its From and To ranges.
 */
using System;
using System.Collections.Generic;

namespace ALNOVEX.Connect.Models.Models.API.Schedules
{
    [Serializable]
    public class Schedule
    {
        public string Url { get; set; }
        public List<ScheduleClass> Classes { get; set; }
    }

    [Serializable]
    public class ScheduleClass
    {
        public string Name { get; set; }
        public List<ScheduleDay> Days { get; set; }
    }

    [Serializable]
    public class ScheduleDay
    {
        /// <summary>
        /// WeekDay is a string here, while the clinic hour types use an int; the times are also
        /// unparsed strings.
        /// </summary>
        public string WeekDay { get; set; }
        public bool IsClosed { get; set; }
        public List<ScheduleHours> Hours { get; set; }
    }

    [Serializable]
    public class ScheduleHours
    {
        public string From { get; set; }
        public string To { get; set; }
    }
}

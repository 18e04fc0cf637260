/*
 * Holds one wanted notice and the risk icon name derived from its level, using the same
 * riskant_level_ naming as TaskInstance. LoadWanteds keeps only the newest unsolved notice for
 * each citizen.
 */
using System;

namespace TALVOLIN.Database.Instances
{
    public class WantedInstance
    {
        public int ID { get; set; }
        public string Reason { get; set; }
        public DateTime CreateDate { get; set; }
        public int RiskantLevel { get; set; }
        public string RiskantLevelIconPath { get; set; }
        public bool Solved { get; set; }

        public WantedInstance(int ID, string Reason, DateTime CreateDate, int RiskantLevel, bool Solved)
        {
            this.ID = ID;
            this.Reason = Reason;
            this.CreateDate = CreateDate;
            this.RiskantLevel = RiskantLevel;
            this.Solved = Solved;
            this.RiskantLevelIconPath = "riskant_level_" + RiskantLevel.ToString() + ".png";
        }
    }
}

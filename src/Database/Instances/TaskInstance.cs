/*
 * Holds one task row and the icon file names derived from its priority and risk level. The team
 * numerator packs up to ten team selections into one integer, one bit per team.
 * CalculateTeamNumerator builds it from a bool array, and DecalculateTeamNumerator turns it back
 * into one, so both must agree that index i means weight 2 to the power i.
 */
using System;

namespace TALVOLIN.Database.Instances
{
    public class TaskInstance
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public string Location { get; set; }
        public int RiskantLevel { get; set; }
        public int Priority { get; set; }
        /// <summary>
        /// The packed team mask, with bit i set when team index i is selected.
        /// </summary>
        public int TeamNumerator { get; set; }
        public DateTime CreateDate { get; set; }
        public bool Done { get; set; }
        /// <summary>
        /// Both icon paths are computed once in the constructor and are not refreshed if Priority
        /// or RiskantLevel change later.
        /// </summary>
        public string PriorityLevelIconPath { get; set; }
        public string RiskantLevelIconPath { get; set; }

        public TaskInstance(int ID, string Name, string Description, string Location, int RiskantLevel, int Priority, int TeamNumerator, DateTime CreateDate, bool Done)
        {
            this.ID = ID;
            this.Name = Name;
            this.Description = Description;
            this.Location = Location;
            this.RiskantLevel = RiskantLevel;
            this.Priority = Priority;
            this.TeamNumerator = TeamNumerator;
            this.CreateDate = CreateDate;
            this.Done = Done;
            // Names are built straight from the stored numbers with no range check, so priority 2
            // gives priority_level_2.png and risk level 3 gives riskant_level_3.png.
            this.PriorityLevelIconPath = "priority_level_" + Priority.ToString() + ".png";
            this.RiskantLevelIconPath = "riskant_level_" + RiskantLevel.ToString() + ".png";
        }

        /// <summary>
        /// Index i adds 2 to the power i, so selecting teams 0 and 3 gives 1 + 8 = 9. The array
        /// needs at least ten entries, or indexing past its end throws; entries beyond index 9 are
        /// ignored.
        /// </summary>
        public int CalculateTeamNumerator(bool[] teams)
        {
            int calculatedNumerator = 0;
            if (teams[0])
            {
                calculatedNumerator += 1;
            }
            if (teams[1])
            {
                calculatedNumerator += 2;
            }
            if (teams[2])
            {
                calculatedNumerator += 4;
            }
            if (teams[3])
            {
                calculatedNumerator += 8;
            }
            if (teams[4])
            {
                calculatedNumerator += 16;
            }
            if (teams[5])
            {
                calculatedNumerator += 32;
            }
            if (teams[6])
            {
                calculatedNumerator += 64;
            }
            if (teams[7])
            {
                calculatedNumerator += 128;
            }
            if (teams[8])
            {
                calculatedNumerator += 256;
            }
            if (teams[9])
            {
                calculatedNumerator += 512;
            }
            return calculatedNumerator;
        }

        /// <summary>
        /// Tests the largest weight first and subtracts it when present, so each bit is read once.
        /// Example: 9 sets index 3, leaving 1, and then index 0. Values from 0 to 1023 round-trip
        /// with CalculateTeamNumerator; a negative input sets no team.
        /// </summary>
        public bool[] DecalculateTeamNumerator(int numerator)
        {
            int decalculatedNumerator = numerator;
            bool[] decalculatedTeams = new bool[10];

            // Checkup if its big enought ..
            if (decalculatedNumerator >= 512)
            {
                decalculatedTeams[9] = true;
                decalculatedNumerator -= 512;
            }
            else
            {
                decalculatedTeams[9] = false;
            }
            if (decalculatedNumerator >= 256)
            {
                decalculatedTeams[8] = true;
                decalculatedNumerator -= 256;
            }
            else
            {
                decalculatedTeams[8] = false;
            }
            if (decalculatedNumerator >= 128)
            {
                decalculatedTeams[7] = true;
                decalculatedNumerator -= 128;
            }
            else
            {
                decalculatedTeams[7] = false;
            }
            if (decalculatedNumerator >= 64)
            {
                decalculatedTeams[6] = true;
                decalculatedNumerator -= 64;
            }
            else
            {
                decalculatedTeams[6] = false;
            }
            if (decalculatedNumerator >= 32)
            {
                decalculatedTeams[5] = true;
                decalculatedNumerator -= 32;
            }
            else
            {
                decalculatedTeams[5] = false;
            }
            if (decalculatedNumerator >= 16)
            {
                decalculatedTeams[4] = true;
                decalculatedNumerator -= 16;
            }
            else
            {
                decalculatedTeams[4] = false;
            }
            if (decalculatedNumerator >= 8)
            {
                decalculatedTeams[3] = true;
                decalculatedNumerator -= 8;
            }
            else
            {
                decalculatedTeams[3] = false;
            }
            if (decalculatedNumerator >= 4)
            {
                decalculatedTeams[2] = true;
                decalculatedNumerator -= 4;
            }
            else
            {
                decalculatedTeams[2] = false;
            }
            if (decalculatedNumerator >= 2)
            {
                decalculatedTeams[1] = true;
                decalculatedNumerator -= 2;
            }
            else
            {
                decalculatedTeams[1] = false;
            }
            // For inputs up to 1023, the nine checks above leave a remainder of 0 or 1 here, which
            // decides team 0.
            if (decalculatedNumerator >= 1)
            {
                decalculatedTeams[0] = true;
                decalculatedNumerator -= 1;
            }
            else
            {
                decalculatedTeams[0] = false;
            }

            return decalculatedTeams;
        }
    }
}

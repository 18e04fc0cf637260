/*
 * Pairs a record with a citizen's full name, kept as a plain string, so the name travels alongside
 * the record.
 */
using TALVOLIN.Database.Instances;

namespace TALVOLIN.Instances
{
    public class HoldRecordInstance
    {
        public RecordInstance Record { get; set; }
        public string CitizenFullname { get; set; }

        public HoldRecordInstance(RecordInstance record, string citizenFullname)
        {
            Record = record;
            CitizenFullname = citizenFullname;
        }
    }
}

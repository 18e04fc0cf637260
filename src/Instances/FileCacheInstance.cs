/*
 * Bundles lists of citizens, tasks and police officers into one object. The constructor stores the
 * given lists as they are, and each property can be replaced later.
 */
using TALVOLIN.Database.Instances;
using System.Collections.Generic;

namespace TALVOLIN.Instances
{
    public class FileCacheInstance
    {
        public List<CitizenInstance> Citizens { get; set; }
        public List<TaskInstance> Tasks { get; set; }
        public List<PoliceManInstance> Polices { get; set; }

        public FileCacheInstance(List<CitizenInstance> citizens, List<TaskInstance> tasks, List<PoliceManInstance> polices)
        {
            Citizens = citizens;
            Tasks = tasks;
            Polices = polices;
        }
    }
}

/*
 * Holds a simulator's plays and activities as two lists. Each activity carries an int Play field,
 * but no link to PlaysDto.IdPlay is enforced here.
 */
using System;
using System.Collections.Generic;

namespace Cytevia.Dto
{
    public class SimulatorModelDto  {
        public List<PlaysDto> Plays { get; set; }
        public List<ActivitiesDto> Activities { get; set; }
    }

    /// <summary>
    /// Time is a float and StatePlay is an int code whose meaning is not fixed here.
    /// </summary>
    public class PlaysDto {
        public int IdPlay { get; set; }
        public float Time { get; set; }
        public DateTime CreationDate { get; set; }
        public int StatePlay { get; set; }
    }
    public class ActivitiesDto {
        public int IdActivie { get; set; }
        public int Play { get; set; }
    }
}

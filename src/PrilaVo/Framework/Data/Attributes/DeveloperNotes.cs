/*
 * An attribute that attaches a free-text note string to whatever it marks.
 */
using System;

namespace PrilaVo.Framework.Data.Attributes
{
    public class DeveloperNotes : Attribute
    {
        public string Note;

        public DeveloperNotes(string note)
        {
            Note = note;
        }
    }
}

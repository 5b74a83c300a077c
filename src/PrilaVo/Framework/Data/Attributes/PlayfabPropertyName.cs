/*
 * An attribute that carries a read-only name string, set once through its constructor, for
 * whatever it marks.
 */
using System;

namespace PrilaVo.Framework.Data.Attributes
{
    public class PlayfabPropertyName : Attribute
    {
        private string name;

        public string Name
        {
            get { return name; }
        }

        public PlayfabPropertyName(string name)
        {
            this.name = name;
        }
    }
}

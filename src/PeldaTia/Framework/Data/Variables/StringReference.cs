/*
 * String field that holds either local text or a StringVariable asset, chosen by useLocal, and
 * appends changes to whichever one is in use.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Variables
{
    [Serializable]
    public class StringReference : ReferenceBlueprint<string, StringVariable>
    {
        public StringReference()
        {
        }

        public StringReference(string value)
        {
            useLocal = true;
            localVariable = value;
        }

        public StringReference(StringVariable value)
        {
            useLocal = false;
            dataVariable = value;
        }

        /// <summary>
        /// Appends rather than replaces: "ab" plus "c" gives "abc", and a null local value plus "x"
        /// gives "x".
        /// </summary>
        public override string ApplyChanges(string value)
        {
            if (useLocal)
                return localVariable += value;
            else
                return dataVariable.ApplyChanges(value);
        }
    }
}

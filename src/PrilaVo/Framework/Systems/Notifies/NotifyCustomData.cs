/*
 * Optional payload for one notification: placeholder-to-value replacements, a button callback and
 * an object.
 */
using System.Collections.Generic;
using System;

namespace PrilaVo.Framework.Systems.Notifies
{
    public class NotifyCustomData
    {
        public Dictionary<string, object> Data;
        public Action Action;
        public object Object;
    }
}

/*
 * KeyCode field that either keeps a local key or points at a KeyCodeVariable asset; each
 * constructor sets useLocal to match the source it receives.
 */
using System;
using UnityEngine;

namespace PeldaTia.Framework.Data.Variables
{
    [Serializable]
    public class KeyCodeReference : ReferenceBlueprint<KeyCode, KeyCodeVariable>
    {
        public KeyCodeReference()
        {
        }

        public KeyCodeReference(KeyCode value)
        {
            useLocal = true;
            localVariable = value;
        }

        public KeyCodeReference(KeyCodeVariable value)
        {
            useLocal = false;
            dataVariable = value;
        }
    }
}

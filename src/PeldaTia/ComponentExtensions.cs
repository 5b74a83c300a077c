/*
 * Helpers for any Component. Logger prefixes a message with the object's name, so a message "hit"
 * on an object named Player logs "[Player]: hit". The TriggerEvent overloads invoke a UnityEvent
 * with zero, one or two arguments, and only when the event is not null.
 */
using UnityEngine;
using UnityEngine.Events;

namespace PeldaTia
{
    public static class ComponentExtensions
    {
        public static void Logger(this Component c, string message)
        {
            string output = $"[{c.name}]: {message}";
            Debug.Log(output);
        }

        public static void TriggerEvent(this Component c, UnityEvent e)
        {
            if(e != null)
                e.Invoke();
        }
        
        public static void TriggerEvent<T>(this Component c, UnityEvent<T> e, T arg)
        {
            if(e != null)
                e.Invoke(arg);
        }
        
        public static void TriggerEvent<T0, T1>(this Component c, UnityEvent<T0, T1> e, T0 arg0, T1 arg1)
        {
            if(e != null)
                e.Invoke(arg0, arg1);
        }
    }
}

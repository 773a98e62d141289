// Stand-in for the FMOD Studio audio middleware and its Unity integration, which can't be had here:
// an event instance plays no sound, but keeps whether it plays and its parameters' values.
using System;
using System.Collections.Generic;

namespace FMODUnity
{
    [AttributeUsage(AttributeTargets.Field)]
    public class EventRefAttribute : Attribute { }

    public static class RuntimeManager
    {
        public static FMOD.Studio.EventInstance CreateInstance(string path) => new FMOD.Studio.EventInstance();
    }
}

namespace FMOD.Studio
{
    public enum STOP_MODE { IMMEDIATE }

    public class EventInstance
    {
        public bool playing { get; private set; }
        readonly Dictionary<string, float> parameters = new Dictionary<string, float>();
        public void start() => playing = true;
        public void stop(STOP_MODE mode) => playing = false;
        /// <summary>The stand-in holds no native instance, so there is nothing to free.</summary>
        public void release() { }
        public void setParameterByName(string name, float value) => parameters[name] = value;
        public void getParameterByName(string name, out float value) => parameters.TryGetValue(name, out value);
    }
}

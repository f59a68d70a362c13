// Stand-in for the PlayNCSDK T8 attribute (the SDK is not available here): a marker on action
// frame-event fields that gives the field a display name and a description for the editor, or
// hides it from the editor with Ignore. Nothing in the game reads it at run time.
using System;

namespace PlayNCSDK
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class T8 : Attribute
    {
        public string Name { get; set; }

        public string Desc { get; set; }

        public bool Ignore { get; set; }
    }
}

/*
 * Holds one conversion rule read from a conversion XML file: the old and new name of an API
 * member, whether each is a method or a property, whether the call is to be rewritten, and note
 * text to attach to matched calls. Argument lists are kept per target language as name-to-type
 * dictionaries. ParsedMethodInfoMethod.Translate matches a call by OldMethodName and by the old
 * argument count for the current file type, then applies the new name, the new kind and the notes.
 */
using System;
using System.Collections.Generic;

namespace Upgrader
{
    /// <summary>
    /// Init maps the XML value "1" to TYPE_METHOD and every other value to TYPE_PROPERTY. A type
    /// element that is absent leaves its field at 0, which matches neither member.
    /// </summary>
    enum METHODTYPE
    {
        TYPE_METHOD = 1,
        TYPE_PROPERTY = 2
    }

    enum METHODPROPERTYTYPE
    {
        TYPE_GETTER = 1,
        TYPE_SETTER = 2
    }

    class MethodInfo
    {
        private string oldMethodName;
        private string newMethodName;
        private METHODTYPE oldMethodType;
        private METHODTYPE newMethodType;
        private string methodMd5;
        /// <summary>
        /// Translate renames a matched call only when this is true and both types are equal; the
        /// method-to-property change does not test it.
        /// </summary>
        private bool bMethodTobeProcced;
        /// <summary>
        /// Reason and comment become a '#' note after the line, e.g. reason "R" and comment "C"
        /// give "#R C".
        /// </summary>
        private string methodNotProcessReason;
        private string methodNotProcessComment;

        /// <summary>
        /// Keyed by argument name, so a repeated name in one XML list makes Init's Add throw
        /// ArgumentException. Only the entry counts of the old Python and Dotnet lists take part in
        /// matching.
        /// </summary>
        private Dictionary<string, string> oldMethodArgsForCpp;    // String.Name, String.Type
        private Dictionary<string, string> oldMethodArgsForPython; // String.Name, String.Type
        private Dictionary<string, string> oldMethodArgsForDotnet; // String.Name, String.Type
        private Dictionary<string, string> newMethodArgsForCpp;    // String.Name, String.Type
        private Dictionary<string, string> newMethodArgsForPython; // String.Name, String.Type
        private Dictionary<string, string> newMethodArgsForDotnet; // String.Name, String.Type

        /// <summary>
        /// The dictionaries are created here and have no setters, so callers fill them through the
        /// getters with Add.
        /// </summary>
        public MethodInfo()
        {
            oldMethodArgsForCpp = new Dictionary<string, string>();
            oldMethodArgsForPython = new Dictionary<string, string>();
            oldMethodArgsForDotnet = new Dictionary<string, string>();
            newMethodArgsForCpp = new Dictionary<string, string>();
            newMethodArgsForPython = new Dictionary<string, string>();
            newMethodArgsForDotnet = new Dictionary<string, string>();
        }

        public string OldMethodName
        {
            get { return oldMethodName; }
            set { oldMethodName = value; }
        }

        public string NewMethodName
        {
            get { return newMethodName; }
            set { newMethodName = value; }
        }

        public METHODTYPE OldMethodType
        {
            get { return oldMethodType; }
            set { oldMethodType = value; }
        }

        public METHODTYPE NewMethodType
        {
            get { return newMethodType; }
            set { newMethodType = value; }
        }

        public string MethodMd5
        {
            get { return methodMd5; }
            set { methodMd5 = value; }
        }

        public bool BMethodTobeProcced
        {
            get { return bMethodTobeProcced; }
            set { bMethodTobeProcced = value; }
        }

        public string MethodNotProcessReason
        {
            get { return methodNotProcessReason; }
            set { methodNotProcessReason = value; }
        }

        public string MethodNotProcessComment
        {
            get { return methodNotProcessComment; }
            set { methodNotProcessComment = value; }
        }

        public Dictionary<string, string> OldMethodArgsForCpp
        {
            get { return oldMethodArgsForCpp; }
        }

        public Dictionary<string, string> OldMethodArgsForPython
        {
            get { return oldMethodArgsForPython; }
        }

        public Dictionary<string, string> OldMethodArgsForDotnet
        {
            get { return oldMethodArgsForDotnet; }
        }

        public Dictionary<string, string> NewMethodArgsForCpp
        {
            get { return newMethodArgsForCpp; }
        }

        public Dictionary<string, string> NewMethodArgsForPython
        {
            get { return newMethodArgsForPython; }
        }

        public Dictionary<string, string> NewMethodArgsForDotnet
        {
            get { return newMethodArgsForDotnet; }
        }
    }


}

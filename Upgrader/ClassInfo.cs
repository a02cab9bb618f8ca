/*
 * Holds a class name and the MethodInfo list that Upgrader.Init fills from one class element of a
 * conversion file; ParsedMethodInfoMethod.Translate searches these lists.
 */
using System.Collections.Generic;

namespace Upgrader
{
    class ClassInfo
    {

        string name;
        List<MethodInfo> methodInfoList = new List<MethodInfo>();
        
        public ClassInfo()
        {
            methodInfoList = new List<MethodInfo>();
        }

        public List<MethodInfo> MethodInfoList
        {
            get { return methodInfoList; }
        }

        public string Name
        {
            get { return name; }
            set { name = value; }
        }
    }
}

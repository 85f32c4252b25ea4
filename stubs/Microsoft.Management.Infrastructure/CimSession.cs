// Stand-in for Microsoft.Management.Infrastructure (CIM sessions and instances), whose runtime is
// Windows' WMI service. There is no WMI here, so every query answers with no instances.
using System;
using System.Collections.Generic;

namespace Microsoft.Management.Infrastructure
{
    public class CimInstance
    {
    }

    public class CimSession : IDisposable
    {
        public static CimSession Create(string computerName)
        {
            return new CimSession();
        }

        public IEnumerable<CimInstance> QueryInstances(string namespaceName, string queryDialect, string queryExpression)
        {
            return new List<CimInstance>();
        }

        public void Dispose()
        {
        }
    }
}

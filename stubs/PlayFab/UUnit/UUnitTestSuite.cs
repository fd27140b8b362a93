// Small working replacement of the PlayFab SDK's UUnit test runner: finds test cases and runs them one per call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace PlayFab.UUnit
{
    public class UUnitTestResults
    {
        public int passed;
        public readonly List<string> failures = new List<string>();

        public string Summary()
        {
            string summary = (passed + failures.Count) + " tests: " + passed + " passed, " + failures.Count + " failed";
            foreach (var failure in failures)
                summary += "\nfailed " + failure;
            return summary;
        }
    }

    public class UUnitTestSuite
    {
        readonly Queue<MethodInfo> queued = new Queue<MethodInfo>();
        readonly UUnitTestResults results = new UUnitTestResults();

        public void FindAndAddAllTestCases(Type baseType)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }

                foreach (var type in types.Where(t => t.IsClass && !t.IsAbstract && t.IsSubclassOf(baseType)).OrderBy(t => t.FullName))
                {
                    var tests = type.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                        .Where(m => m.Name.StartsWith("Test") && m.ReturnType == typeof(void) && m.GetParameters().Length == 0)
                        .OrderBy(m => m.MetadataToken);
                    foreach (var test in tests)
                        queued.Enqueue(test);
                }
            }
        }

        // Runs the next queued test; true once none is left.
        public bool RunOneTest()
        {
            if (queued.Count == 0)
                return true;

            var test = queued.Dequeue();
            string name = test.ReflectedType.Name + "." + test.Name;
            try
            {
                test.Invoke(Activator.CreateInstance(test.ReflectedType), null);
                results.passed++;
            }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null)
                    e = e.InnerException;
                results.failures.Add(name + ": " + e.Message);
            }
            return queued.Count == 0;
        }

        public UUnitTestResults GetResults()
        {
            return results;
        }
    }
}

using System.Collections;
using System.Collections.Generic;

namespace newAdsManager
{
    /// <summary>
    /// Runs coroutines outside any MonoBehaviour. Like StartCoroutine, Execute runs a routine up to
    /// its first yield; each Tick then advances every running routine by one step.
    /// </summary>
    public class Executer
    {
        // Each routine is a stack: a yielded IEnumerator runs nested until it ends.
        private List<Stack<IEnumerator>> running = new List<Stack<IEnumerator>>();

        public void Execute(IEnumerator routine)
        {
            var stack = new Stack<IEnumerator>();
            stack.Push(routine);
            if (Step(stack))
                running.Add(stack);
        }

        public void Tick(float dt)
        {
            foreach (var stack in running.ToArray())
            {
                if (!Step(stack))
                    running.Remove(stack);
            }
        }

        // Any yielded value other than an IEnumerator (null included) waits for the next tick.
        private static bool Step(Stack<IEnumerator> stack)
        {
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext())
                {
                    stack.Pop();
                    continue;
                }
                var nested = top.Current as IEnumerator;
                if (nested == null)
                    return true;
                stack.Push(nested);
            }
            return false;
        }
    }
}

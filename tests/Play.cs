// A player at the host example: runs commands through the same scenes a user gets and keeps what
// the game prints.
using System.IO;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class Play
    {
        readonly StringWriter output = new StringWriter();
        readonly Session session;

        public Play(string scene = null)
        {
            Restart();
            session = new Session(output);
            Random.InitState(7);
            if (scene != null)
                Run("load " + scene);
        }

        // The game's statics start again as in a new process; the saved preferences stay.
        public void Restart()
        {
            foreach (System.Type type in new[] { typeof(AchievementStatus), typeof(TrainController) })
                foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public))
                    f.SetValue(null, f.FieldType.IsValueType ? System.Activator.CreateInstance(f.FieldType) : null);
        }

        // Runs the commands and returns what they printed.
        public string Run(params string[] commands)
        {
            int start = output.GetStringBuilder().Length;
            foreach (string command in commands)
                session.Run(command);
            string printed = output.ToString().Substring(start);
            Assert.True(Host.Exceptions.Count == 0, string.Join("\n", Host.Exceptions));
            Assert.DoesNotContain("Error: ", printed);
            return printed;
        }

        public string Get(string member)
        {
            string line = Run("get " + member).Trim();
            return line.Substring(line.IndexOf(" = ") + 3);
        }

        public T Find<T>() where T : Component { return (T)Session.Find(typeof(T).Name); }
    }
}

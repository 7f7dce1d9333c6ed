using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// One launch of the game as the start runs it, in a load context of its own, so that the
    /// game's singletons and static events are new for each launch. A device data folder can be
    /// kept across launches to restart the game.
    /// </summary>
    public sealed class Game : AssemblyLoadContext
    {
        static readonly string[] GameAssemblies = { "Example", "Assembly-CSharp", "UnityEngine", "BigGustave" };

        public readonly string data;

        public Game(string data = null) : base(isCollectible: true)
        {
            this.data = data ?? Directory.CreateTempSubdirectory("cat-game").FullName;
        }

        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            return GameAssemblies.Contains(name.Name) ? LoadFromAssemblyPath(path) : null;
        }

        public Type Type(string name)
        {
            return GameAssemblies.Select(a => LoadFromAssemblyName(new AssemblyName(a)).GetType(name)).First(t => t != null);
        }

        /// <summary>
        /// Reads a static property or field, or calls a static method.
        /// </summary>
        public object Static(string type, string member, params object[] args)
        {
            return Member(Type(type), null, member, args);
        }

        public static object Member(Type type, object target, string member, params object[] args)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance;
            MethodInfo method = type.GetMethods(flags).FirstOrDefault(m => m.Name == member && m.GetParameters().Length == args.Length);
            if (method != null) return method.Invoke(target, args);
            PropertyInfo property = type.GetProperty(member, flags);
            if (property != null) return property.GetValue(target);
            return type.GetField(member, flags).GetValue(target);
        }

        public object Profile(string member, params object[] args)
        {
            object profile = Static("UserProfileManager", "instance");
            return Member(profile.GetType(), profile, member, args);
        }

        /// <summary>
        /// Starts the game and plays the commands, one a line, as typed; returns what it printed.
        /// </summary>
        public string Play(string commands, params string[] args)
        {
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                Static("Example.Program", "Run", args.Concat(new[] { "--data", data }).ToArray(), new Commands(commands, this));
            }
            finally
            {
                Console.SetOut(console);
            }
            Assert.Empty((System.Collections.IEnumerable)Static("UnityEngine.PlayerLoop", "exceptions"));
            return output.ToString();
        }

        /// <summary>
        /// What a line "step" in Play's commands does: the test's own look at, or change to, the
        /// running game between two commands.
        /// </summary>
        public Action step;

        /// <summary>
        /// Play's commands, read a line at a time as the game plays them; a line "step" calls step.
        /// </summary>
        sealed class Commands : StringReader
        {
            readonly Game game;

            public Commands(string commands, Game game) : base(commands)
            {
                this.game = game;
            }

            public override string ReadLine()
            {
                string line = base.ReadLine();
                for (; line == "step"; line = base.ReadLine()) game.step();
                return line;
            }
        }

        /// <summary>
        /// Plays a first launch through to the main menu: the rate question answered no (on top),
        /// then the sign-in prompt declined.
        /// </summary>
        public const string ToMenu = "wait 2\nanswer NO\nanswer NO\nwait 2\n";

        /// <summary>
        /// What each show command printed, in order, from its state line on.
        /// </summary>
        public static string[] Shows(string output)
        {
            return output.Split("state: ").Skip(1).ToArray();
        }

        /// <summary>
        /// A later launch through to the main menu: only the rate question, answered no.
        /// </summary>
        public const string LaterToMenu = "wait 2\nanswer NO\nwait 2\n";

        /// <summary>
        /// A device whose player holds the given feathers, for a later launch.
        /// </summary>
        public static Game WithFeathers(uint feathers)
        {
            Game first = new Game();
            first.Play(ToMenu);
            first.Profile("IncreaseFeathersBalance", feathers);
            return new Game(first.data);
        }
    }
}

/*
 * Runs the game from text commands: the command line sets the data folder, a random seed or debug
 * mode, and then the scene is built, loaded and advanced one frame before any input is read. Each
 * input line is split into words, and Command turns them into simulated frames, touches, keys,
 * button presses, dialog replies or a printed snapshot. Press and Show both rely on Scene.presses,
 * the command string that Scene recorded for each button. A button only counts when OnScreen finds
 * it active and under no disabled Canvas.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The start: builds the scene, runs Unity's player loop and reads the player's commands, one a
    /// line, from the given input until "quit" or its end.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            Run(args, Console.In);
        }

        public static void Run(string[] args, TextReader input)
        {
            // The default data folder sits under the user's local application data, and --data
            // replaces it.
            string dataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "cat-game");
            for (int i = 0; i < args.Length; i++)
            {
                // Each option that takes a value reads the next argument by pre-incrementing i, so
                // that value is never also parsed as an option. --seed fixes the random sequence
                // for the run, and --debug turns on both debug flags at once.
                if (args[i] == "--data") dataPath = args[++i];
                else if (args[i] == "--seed") UnityEngine.Random.InitState(int.Parse(args[++i]));
                else if (args[i] == "--debug") DebugLog.debugOn = Debug.isDebugBuild = true;
            }
            // The folder is created before PlayerLoop is given its path, so anything written there
            // during the first frames has somewhere to go.
            Directory.CreateDirectory(dataPath);
            PlayerLoop.dataPath = dataPath;

            // Build must finish wiring every object before LoadScene runs. The single Frame after
            // that gives the scene a settled first state before the first command is read.
            Scene.Build();
            PlayerLoop.LoadScene();
            PlayerLoop.Frame();

            string line;
            // Input stops on PlayerLoop.quit, on the end of the reader, or on a line whose first
            // word is quit.
            while (!PlayerLoop.quit && (line = input.ReadLine()) != null)
            {
                // Runs of spaces collapse, so an empty entry never becomes a word, and a blank
                // line is skipped.
                string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                if (words[0] == "quit") break;
                // A false result from Command means the command was unknown or short of words, and
                // this prints the usage line.
                if (!Command(words)) Console.WriteLine("? wait S | tap | back | press OBJECT METHOD [ARG] | answer REPLY | show | quit");
            }
        }

        static bool Command(string[] words)
        {
            // Commands that break out of the switch run one frame afterwards, so a tap, key, press
            // or answer takes effect before the next command. Wait and show return early: wait
            // runs its own frames, and show does not advance time.
            switch (words[0])
            {
                case "wait":
                    if (words.Length < 2) return false;
                    // Seconds become a frame count rounded to the nearest whole frame, never fewer
                    // than one. With a step of 0.02, "wait 1" runs 50 frames and "wait 0.001" runs
                    // 1. The loop also stops early if the game quits.
                    int frames = Math.Max(1, (int)Math.Round(double.Parse(words[1], CultureInfo.InvariantCulture) / PlayerLoop.frameStep));
                    for (int i = 0; i < frames && !PlayerLoop.quit; i++) PlayerLoop.Frame();
                    return true;
                case "tap":
                    // Touches the middle of the screen.
                    Input.FeedTouch(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));
                    break;
                case "back":
                    Input.FeedKey(KeyCode.Escape);
                    break;
                case "press":
                    if (words.Length < 3) return false;
                    // Any words after the method are joined with single spaces into one argument,
                    // so "press A M x y" passes "x y".
                    Press(words[1], words[2], words.Length > 3 ? string.Join(" ", words.Skip(3)) : null);
                    break;
                case "answer":
                    if (words.Length < 2) return false;
                    // The reply is every word after "answer", rejoined with single spaces.
                    com.prilatra.game.Dialogs.Answer(string.Join(" ", words.Skip(1)));
                    break;
                case "show":
                    Show();
                    return true;
                default:
                    return false;
            }
            PlayerLoop.Frame();
            return true;
        }

        static GameObject Find(string name)
        {
            // Returns the first active object with that name in PlayerLoop.objects order, so an
            // inactive object with the same name is skipped.
            return PlayerLoop.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);
        }

        /// <summary>
        /// Does what the scene's button would: calls the method on a behaviour of the named object,
        /// when a button on screen stands for that press.
        /// </summary>
        static void Press(string objectName, string method, string arg)
        {
            // This builds the same "Object Method [Arg]" form that Scene stores for each button.
            // For example, "press ItemsScreen PressedEquipHatButton Hat1" matches the Equip button
            // of the row named Hat1.
            string press = objectName + " " + method + (arg == null ? "" : " " + arg);
            // A press runs only when some button passing OnScreen has exactly this press string. A
            // press whose button is hidden is refused, just as a finger could not reach it.
            if (!PlayerLoop.objects.Select(o => o.GetComponent<Button>()).Any(b => OnScreen(b) && Scene.presses[b] == press))
            {
                Console.WriteLine("no button on screen for press " + press);
                return;
            }
            GameObject target = Find(objectName);
            if (target == null)
            {
                Console.WriteLine("no active object " + objectName);
                return;
            }
            foreach (MonoBehaviour behaviour in target.GetComponents<MonoBehaviour>())
            {
                // Only public instance methods are found, and only the first behaviour on the
                // object that has one is invoked. A method with no parameters gets an empty
                // argument array.
                MethodInfo info = behaviour.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance);
                if (info == null) continue;
                ParameterInfo[] parameters = info.GetParameters();
                object[] values = new object[parameters.Length];
                if (parameters.Length == 1)
                {
                    if (parameters[0].ParameterType == typeof(string))
                        values[0] = arg;
                    else
                    {
                        // This object lookup does not check activity, so it also reaches objects
                        // under inactive parents. When arg is null or names nothing, the component
                        // stays null and the call is refused.
                        GameObject argObject = arg == null ? null : PlayerLoop.objects.FirstOrDefault(o => o.name == arg);
                        values[0] = argObject == null ? null : argObject.GetComponent(parameters[0].ParameterType);
                        if (values[0] == null)
                        {
                            Console.WriteLine("no object " + arg + " with a " + parameters[0].ParameterType.Name);
                            // Returns without trying the object's other behaviours.
                            return;
                        }
                    }
                }
                info.Invoke(behaviour, values);
                return;
            }
            // Reached only when no behaviour on the object has a public method with that name.
            Console.WriteLine(objectName + " has no button " + method);
        }

        // A button is on screen, where a finger can touch it, when its object is active and no
        // canvas above it is disabled.
        static bool OnScreen(Button button)
        {
            return button != null && button.gameObject.activeInHierarchy && OnEnabledCanvas(button);
        }

        static bool OnEnabledCanvas(Component component)
        {
            // The walk starts at the component's own transform and goes up to the root. One
            // disabled Canvas anywhere on that path hides the component, because Scene gives each
            // screen its own Canvas under the UI Canvas.
            for (Transform t = component.transform; t != null; t = t.parent)
            {
                Canvas canvas = t.GetComponent<Canvas>();
                if (canvas != null && !canvas.enabled) return false;
            }
            return true;
        }

        /// <summary>
        /// Prints the menu state, the UI texts and buttons on screen, and the sprites in the camera's
        /// view with their positions.
        /// </summary>
        static void Show()
        {
            Console.WriteLine("state: " + GameScene.instance.currMenuState);
            AudioSource music = AudioManager.instance.bgTrack;
            // The sound list is cleared after printing, so each show lists only the sounds played
            // since the previous one.
            Console.WriteLine("music: " + (music.isPlaying ? music.clip.name : "off") + "; sounds since last show: " + string.Join(", ", AudioSource.played));
            AudioSource.played.Clear();
            // ToList takes a snapshot of the active objects before printing.
            foreach (GameObject o in PlayerLoop.objects.Where(o => o.activeInHierarchy).ToList())
            {
                Text text = o.GetComponent<Text>();
                if (text != null && text.enabled && OnEnabledCanvas(text) && !string.IsNullOrEmpty(text.text))
                    Console.WriteLine("text " + o.transform.parent.name + "/" + o.name + ": " + text.text);
                Button button = o.GetComponent<Button>();
                if (OnScreen(button))
                    Console.WriteLine("button " + o.transform.parent.name + "/" + o.name + " [" + button.image.sprite.name + "]: press " + Scene.presses[button]);
            }
            Camera camera = Camera.main;
            Vector3 view = camera.transform.position;
            // Half the view's size in world units. A 3.6 x 6.4 view gives halfHeight 3.2 and
            // halfWidth 1.8.
            float halfHeight = camera.orthographicSize, halfWidth = halfHeight * camera.aspect;
            foreach (GameObject o in PlayerLoop.objects.Where(o => o.activeInHierarchy).ToList())
            {
                SpriteRenderer sprite = o.GetComponent<SpriteRenderer>();
                if (sprite == null || !sprite.enabled || sprite.sprite == null) continue;
                Vector3 p = o.transform.position;
                // Only the sprite's position is tested, with a 0.5 margin around the view. With
                // halfWidth 1.8, a sprite 2.2 from the camera's x is printed and one at 2.4 is
                // skipped. Printed positions are relative to the camera.
                if (Math.Abs(p.x - view.x) > halfWidth + 0.5f || Math.Abs(p.y - view.y) > halfHeight + 0.5f) continue;
                Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "sprite {0} {1} at ({2:0.00}, {3:0.00})",
                    o.name, sprite.sprite.name, p.x - view.x, p.y - view.y));
            }
        }
    }
}

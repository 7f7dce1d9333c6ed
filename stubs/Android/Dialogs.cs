// Stand-in for the Android dialogs the Java side opens (AlertDialog): printed, and answered by the player's "answer" command.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace com.prilatra.game
{
    public static class Dialogs
    {
        class Dialog
        {
            public string[] labels;
            public string[] replies;
            public string objectName;
            public string method;
            public Action<string> answered;
        }

        static List<Dialog> _open = new List<Dialog>();

        /// <summary>
        /// Prints the dialog and puts it on top. labels are its buttons; replies[i] is what button i sends
        /// to objectName.method, or null when that button only closes the dialog; answered, if given, is
        /// what the Java side itself does with the reply.
        /// </summary>
        public static void Show(string title, string message, string[] labels, string[] replies, string objectName, string method, Action<string> answered = null)
        {
            Dialog dialog = new Dialog();
            dialog.labels = new string[labels.Length];
            for (int i = 0; i < labels.Length; i++)
            {
                dialog.labels[i] = string.IsNullOrEmpty(labels[i]) ? (replies[i] ?? "OK") : labels[i];
            }
            dialog.replies = replies;
            dialog.objectName = objectName;
            dialog.method = method;
            dialog.answered = answered;
            _open.Add(dialog);

            string text = string.IsNullOrEmpty(title) ? message : title + ": " + message;
            Console.WriteLine("[dialog] " + OneLine(text) + " [" + Accepted(dialog) + "]");
        }

        /// <summary>
        /// Answers the dialog on top with a button label or the word that button sends (any case).
        /// False when no dialog is open or the reply is not one it accepts.
        /// </summary>
        public static bool Answer(string reply)
        {
            if (_open.Count == 0)
            {
                Console.WriteLine("[dialog] no dialog open");
                return false;
            }

            Dialog dialog = _open[_open.Count - 1];
            for (int i = 0; i < dialog.labels.Length; i++)
            {
                if (Matches(reply, dialog.labels[i]) || Matches(reply, dialog.replies[i]))
                {
                    _open.RemoveAt(_open.Count - 1);
                    if (dialog.answered != null)
                    {
                        dialog.answered(dialog.replies[i]);
                    }
                    if (dialog.replies[i] != null && !string.IsNullOrEmpty(dialog.objectName))
                    {
                        PlayerLoop.SendMessage(dialog.objectName, dialog.method, dialog.replies[i]);
                    }
                    return true;
                }
            }

            Console.WriteLine("[dialog] answer one of: " + Accepted(dialog));
            return false;
        }

        static bool Matches(string reply, string word)
        {
            return word != null && string.Equals(reply != null ? reply.Trim() : null, word, StringComparison.OrdinalIgnoreCase);
        }

        static string Accepted(Dialog dialog)
        {
            List<string> buttons = new List<string>();
            for (int i = 0; i < dialog.labels.Length; i++)
            {
                string button = dialog.labels[i];
                if (dialog.replies[i] != null && !Matches(dialog.replies[i], button))
                {
                    button += "=" + dialog.replies[i];
                }
                buttons.Add(OneLine(button));
            }
            return string.Join(" / ", buttons.ToArray());
        }

        static string OneLine(string text)
        {
            return (text ?? string.Empty).Replace("\r", string.Empty).Replace("\n", " ");
        }
    }
}

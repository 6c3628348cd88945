// Stand-in for the ink runtime's Ink.Runtime.Story (inkle's ink is not on this machine): reads the
// compiled-ink JSON ({"inkVersion":..,"root":[..]}) and walks plain lines and tags. A container is an
// array whose last element is null or the object of its named sub-containers (the knots, in root's).
// "^text" is output, "\n" ends a line, "#".."/#" or {"#":"tag"} is a tag, "done"/"end" stop the story;
// "ev".."/ev" sections and anything else (diverts, choices, logic) are skipped.
using System.Collections.Generic;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Ink.Runtime
{
    public class Story
    {
        private class Frame
        {
            public JArray container;
            public int index;
        }

        private readonly JArray root;
        private readonly Stack<Frame> stack = new Stack<Frame>();
        private bool inEval;

        public List<string> currentTags { get; private set; } = new List<string>();

        public bool canContinue => stack.Count > 0;

        public Story(string jsonString)
        {
            var reader = new JsonTextReader(new StringReader(jsonString)) { DateParseHandling = DateParseHandling.None };
            root = (JArray)JObject.Load(reader)["root"];
            stack.Push(new Frame { container = root });
            SkipToContent();
        }

        /// <summary>
        /// Starts over at a named container: "knot" or "knot.stitch" (a number picks an index).
        /// </summary>
        public void ChoosePathString(string path)
        {
            JArray container = root;
            foreach (string part in path.Split('.'))
            {
                JToken next = int.TryParse(part, out int index)
                    ? container[index]
                    : (container[container.Count - 1] as JObject)?[part];
                container = next as JArray ?? throw new System.ArgumentException("Ink path not found: " + path);
            }
            stack.Clear();
            inEval = false;
            stack.Push(new Frame { container = container });
            SkipToContent();
        }

        /// <summary>
        /// Returns the next line with its "\n" (blank lines are not lines) and sets currentTags to the
        /// tags met on the way, the ones written above it included.
        /// </summary>
        public string Continue()
        {
            var text = new StringBuilder();
            var tags = new List<string>();
            StringBuilder tag = null;
            bool newline = false;
            for (Settle(); stack.Count > 0 && !newline; Settle())
            {
                JToken token = stack.Peek().container[stack.Peek().index++];
                string command = token.Type == JTokenType.String ? (string)token : null;
                if (command == "ev" || command == "/ev")
                {
                    inEval = command == "ev";
                }
                else if (inEval)
                {
                }
                else if (command != null && command.StartsWith("^"))
                {
                    (tag ?? text).Append(command, 1, command.Length - 1);
                }
                else if (command == "#")
                {
                    tag = new StringBuilder();
                }
                else if (command == "/#" && tag != null)
                {
                    tags.Add(tag.ToString().Trim());
                    tag = null;
                }
                else if (command == "\n")
                {
                    newline = text.ToString().Trim().Length > 0;
                }
                else if (command == "done" || command == "end")
                {
                    stack.Clear();
                }
                else if (token is JObject legacy && legacy["#"] != null)
                {
                    tags.Add(((string)legacy["#"]).Trim());
                }
            }
            currentTags = tags;
            SkipToContent();
            string line = text.ToString().Trim();
            return newline ? line + "\n" : line;
        }

        // Enters nested containers and leaves finished ones, so the top frame points at an entry.
        private void Settle()
        {
            while (stack.Count > 0)
            {
                Frame frame = stack.Peek();
                if (frame.index >= frame.container.Count - 1)
                {
                    stack.Pop();
                }
                else if (frame.container[frame.index] is JArray inner)
                {
                    frame.index++;
                    stack.Push(new Frame { container = inner });
                }
                else
                {
                    return;
                }
            }
        }

        // Looks ahead past entries that print nothing, so canContinue turns false after the last line.
        private void SkipToContent()
        {
            for (Settle(); stack.Count > 0; Settle())
            {
                JToken token = stack.Peek().container[stack.Peek().index];
                string command = token.Type == JTokenType.String ? (string)token : null;
                if (command == "ev" || command == "/ev")
                {
                    inEval = command == "ev";
                }
                else if (!inEval && (command == "#" || (command != null && command.StartsWith("^"))
                                     || (token is JObject legacy && legacy["#"] != null)))
                {
                    return;
                }
                else if (!inEval && (command == "done" || command == "end"))
                {
                    stack.Clear();
                    return;
                }
                stack.Peek().index++;
            }
        }
    }
}

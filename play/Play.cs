// The example that does the Unity player's part: starts the game on Boot, runs the frames and turns the commands
// read from standard input, one a line, into clicks, swipes, key presses and typing; "show" prints the screen.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Play
{
    public static void Main()
    {
        Engine.Start(Scenes.All, "Boot");
        string line;
        while (!Engine.quit && (line = Console.ReadLine()) != null) Do(line);
    }

    public static void Do(string command)
    {
        string[] words = command.Split(' ');
        // Every word after the command becomes a number, and a word that doesn't parse gives 0.
        // The invariant culture reads "1.5" as one and a half on any locale.
        float[] numbers = words.Skip(1).Select(w => float.TryParse(w, NumberStyles.Float, CultureInfo.InvariantCulture, out float n) ? n : 0).ToArray();
        switch (words[0])
        {
            case "wait":
                // Engine.Run turns seconds into frames at 60 a second; for example, "wait 0.5"
                // runs 30 frames.
                Engine.Run(numbers[0]);
                break;
            case "call":
                // An optional fourth word is sent as text, and Call converts it to the parameter's
                // type.
                GameObject.Find(words[1]).SendMessage(words[2], words.Length > 3 ? words[3] : null);
                Engine.Frame();
                break;
            case "swipe":
                // Steps 0 to 4 move the held pointer from (x1, y1) to (x2, y2) in quarter steps;
                // the sixth frame releases the button, which gives the up event.
                for (int i = 0; i <= 5; i++)
                {
                    Engine.Mouse(i < 5, numbers[0] + (numbers[2] - numbers[0]) * i / 4, numbers[1] + (numbers[3] - numbers[1]) * i / 4);
                    Engine.Frame();
                }
                break;
            case "key":
                // The key's name is matched without regard to case, as in "key space".
                Engine.Key(Enum.Parse<KeyCode>(words[1], true));
                Engine.Frame();
                break;
            case "type":
                // The words after the field name are joined again with spaces, so typed text can
                // contain spaces.
                GameObject.Find(words[1]).GetComponent<InputField>().text = string.Join(" ", words.Skip(2));
                Engine.Frame();
                break;
            case "show":
                Console.WriteLine("Scene " + Engine.scene);
                // Only objects that are active in the hierarchy are listed.
                foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
                {
                    Image image = t.GetComponent<Image>();
                    Console.WriteLine($"  {t.name} {t.position} {t.GetComponent<Text>()?.text}{t.GetComponent<InputField>()?.text}" +
                        (image ? $" [{image.sprite?.name} {image.fillAmount:0%}]" : ""));
                }
                break;
        }
    }
}

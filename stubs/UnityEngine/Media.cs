// Stand-in for the Unity engine, which is not rebuilt here: audio, sprites, the camera and screen, UI, the
// inspector's attributes and WWW, which makes a real HTTP GET.
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1, pitch = 1;
        bool paused;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// Only sets flags and plays no sound, and isPlaying then stays true until Pause, where in
        /// Unity it turns false once a non-looping clip ends.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            paused = false;
        }

        public void Pause()
        {
            if (!isPlaying) return;
            isPlaying = false;
            paused = true;
        }

        public void UnPause()
        {
            if (!paused) return;
            isPlaying = true;
            paused = false;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public static class Screen
    {
        /// <summary>
        /// A fixed 1600 by 800 screen that code can assign, where Unity reports the real window
        /// size through read-only properties.
        /// </summary>
        public static int width = 1600, height = 800;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main =>
            GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        public Vector3 ScreenToWorldPoint(Vector3 p) => transform.position + new Vector3(
            (p.x / Screen.width - 0.5f) * 2 * orthographicSize * Screen.width / Screen.height,
            (p.y / Screen.height - 0.5f) * 2 * orthographicSize, p.z);
    }

    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    public class HideInInspector : Attribute { }

    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    public class WWW : CustomYieldInstruction
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task request;
        public string text, error;

        public WWW(string url) => request = Get(url);

        async Task Get(string url)
        {
            try
            {
                HttpResponseMessage answer = await client.GetAsync(url);
                text = await answer.Content.ReadAsStringAsync();
                if (!answer.IsSuccessStatusCode) error = (int)answer.StatusCode + " " + answer.ReasonPhrase;
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        // The frame gives the request up to a tenth of a second, so a local answer comes in the frame it is asked.
        public override bool keepWaiting => !request.Wait(100);
        public static string EscapeURL(string s) => Uri.EscapeDataString(s);
    }
}

namespace UnityEngine.UI
{
    public class Text : Behaviour
    {
        public string text = "";
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public float fillAmount = 1;
    }

    public class InputField : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour { }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object { }
}

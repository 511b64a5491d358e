// Stand-in for the AudioController plug-in: prints what would be heard.
using UnityEngine;

public static class AudioController
{
	public static void Play(string sound) { Engine.Print("sound: " + sound); }
	public static void Stop(string sound) { Engine.Print("sound stop: " + sound); }
	public static void PlayMusic(string music) { Engine.Print("music: " + music); }
	public static void StopMusic(float fadeOut = 0f) { Engine.Print("music stop"); }
}

// Stand-ins for the game's own classes that the patches name. Each method does one line of work on
// its fields or argument, so that a missing reference throws by itself.
using System.Runtime.CompilerServices;
using UnityEngine;

public class CrawlerAI : MonoBehaviour
{
}

public class PlayerControllerB : MonoBehaviour
{
    public float reverbLevel;
}

public class TerminalAccessibleObject : MonoBehaviour
{
    public string objectCode;
    public char firstCodeCharacter;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void Update() => firstCodeCharacter = objectCode[0];
}

public class AudioReverbTrigger : MonoBehaviour
{
    public float reverbLevel;

    [MethodImpl(MethodImplOptions.NoInlining)]
    public void ChangeAudioReverbForPlayer(PlayerControllerB player) => player.reverbLevel = reverbLevel;
}

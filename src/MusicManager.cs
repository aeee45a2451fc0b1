/*
 * Keeps one persistent audio object that other scripts reach through the static instance to play
 * effects and switch music. play_sound maps a short name to one clip and plays it on the shared
 * effects source. change_music only records the wanted track, and Update cross-fades the two music
 * sources toward it a little each frame. The two mute toggles flip a flag and copy it onto the
 * matching sources, so effects and music are silenced separately.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour
{
    public static MusicManager instance;
    public AudioSource mainAudioSource, gameAudioSource, generalAudioSource;
    public string curMusic;

    public AudioClip coin1Sound, coin2Sound, coin3Sound, buttonSound, buttonPositioveSound, buttonNegativeSound, gameOverSound,
    invinsibleSound, threadThrowSound, threadRetractSound;

    public bool musicMuted, soundMuted;

    // Start is called before the first frame update
    void Start()
    {
        // Set in Start, so a caller that runs before this object's Start finds instance still
        // null.
        instance = this;
        DontDestroyOnLoad(gameObject);
        curMusic = "intro";
    }

    public void change_music(string to)
    {
        curMusic = to;
    }

    public void play_sound(string s)
    {
        // A name that matches no case plays nothing.
        switch (s)
        {

            case "coin":

                // Integer Random.Range excludes its upper bound, so r is 0, 1 or 2 and each coin
                // clip is about equally likely.
                int r = Random.Range(0, 3);
                if (r == 0)
                {
                    generalAudioSource.PlayOneShot(coin1Sound);
                }
                else if (r == 1)
                {
                    generalAudioSource.PlayOneShot(coin2Sound);
                }
                else
                {
                    generalAudioSource.PlayOneShot(coin3Sound);
                }

                break;

            case "button":

                generalAudioSource.PlayOneShot(buttonSound);

                break;

            case "buttonP":

                generalAudioSource.PlayOneShot(buttonPositioveSound);

                break;

            case "buttonN":

                generalAudioSource.PlayOneShot(buttonNegativeSound);

                break;

            case "gameOver":

                generalAudioSource.PlayOneShot(gameOverSound);

                break;

            case "invinsible":

                generalAudioSource.PlayOneShot(invinsibleSound);

                break;

            case "threadThrow":

                generalAudioSource.PlayOneShot(threadThrowSound);

                break;

            case "threadRetract":

                generalAudioSource.PlayOneShot(threadRetractSound);

                break;
        }
    }

    public void MuteSoundsSwitch()
    {
        soundMuted = !soundMuted;
        // Only the effects source is muted here; the music sources are left to MuteMusicSwitch.
        if (soundMuted)
        {
            generalAudioSource.mute = true;
        }
        else
        {
            generalAudioSource.mute = false;
        }

    }

    public void MuteMusicSwitch()
    {
        musicMuted = !musicMuted;
        if (musicMuted)
        {
            mainAudioSource.mute = true;
            gameAudioSource.mute = true;
        }
        else
        {
            mainAudioSource.mute = false;
            gameAudioSource.mute = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Steps of 0.01 per frame mean a fade from silent to full takes 100 frames; any curMusic
        // value other than these two leaves both volumes where they are.
        if (curMusic == "intro")
        {
            if (mainAudioSource.volume < 1f)
            {
                mainAudioSource.volume += 0.01f;
            }

            if (gameAudioSource.volume > 0f)
            {
                gameAudioSource.volume -= 0.01f;
            }
        }

        else if (curMusic == "gameplay")
        {
            if (mainAudioSource.volume > 0f)
            {
                mainAudioSource.volume -= 0.01f;
            }

            if (gameAudioSource.volume < 1f)
            {
                gameAudioSource.volume += 0.01f;
            }
        }
    }
}

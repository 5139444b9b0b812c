/*
 * Plays the game's sound effects and music through five AudioSource components that Awake adds to
 * this object, after loading the effect clips from Resources into a dictionary keyed by SFXINDEX.
 * Each play method checks the effect option, puts the requested clip on its own source and starts
 * it. A new call therefore cuts off what that source was playing, while the other sources keep
 * going. Both on/off options live in PlayerPrefs, and music is silenced by volume rather than
 * stopped. Held buttons repeat through PlayOnPressBtn, which must be called on every frame of the
 * hold, together with Update, which replays the button clip on a timer.
 */
using UnityEngine;

using System.Collections.Generic;

public class SoundManager : Singleton<SoundManager>
{
    /// <summary>
    /// Each of these five sources is replaced in LoadSound by a component added to this object, so
    /// sounds that must overlap have to go to different sources.
    /// </summary>
    AudioSource SfxBtn = new AudioSource();
    AudioSource SfxEffect = new AudioSource();
    AudioSource SfxAudio = new AudioSource();
    AudioSource BgmAudio = new AudioSource();
    AudioSource AssistAudio = new AudioSource();
    /// <summary>
    /// Clip cache filled once by LoadSound; a path that Resources.Load cannot find stores a null
    /// clip under its key rather than leaving the key out.
    /// </summary>
    Dictionary<SFXINDEX, AudioClip> DicSfx = new Dictionary<SFXINDEX, AudioClip>();

    public bool OptionEffect
    {
        get
        {
            // A missing key reads as 1, so effects count as on until the player turns them off.
            if (PlayerPrefs.GetInt("OptionEffect", 1) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        set
        {
            if (value)
            {
                PlayerPrefs.SetInt("OptionEffect", 1);
            }
            else
            {
                PlayerPrefs.SetInt("OptionEffect", 0);
            }
        }
    }

    public bool OptionBgm
    {
        get
        {
            // Same default as OptionEffect: music counts as on until a 0 is stored.
            if (PlayerPrefs.GetInt("OptionBgm", 1) == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        set
        {
            if (value)
            {
                // The pref must be written before RestartBgm, which reads OptionBgm back to choose
                // volume 1.
                PlayerPrefs.SetInt("OptionBgm", 1);
                RestartBgm();
            }
            else
            {
                // Muting keeps the track playing silently, so turning music back on resumes at the
                // current position rather than from the start.
                StopBgm();
                PlayerPrefs.SetInt("OptionBgm", 0);
            }
        }
    }

    void Awake()
    {
        // A listener is added only when none is attached, so repeated Awake calls on this object
        // never stack a second one.
        if(null == gameObject.GetComponent<AudioListener>())
        {
            gameObject.AddComponent<AudioListener>();
        }
        LoadSound();
    }

    void LoadSound()
    {
        Dictionary<SFXINDEX, string> dic = new Dictionary<SFXINDEX, string>
        {
            {SFXINDEX.Title,"Sound/Game/Sfx/run_title"},
            {SFXINDEX.Navi,"Sound/Game/Sfx/ui_navi"},
            {SFXINDEX.GameClear,"Sound/Game/Sfx/game_clear"},
            {SFXINDEX.GameOver,"Sound/Game/Sfx/game_over"},
            {SFXINDEX.Arrow,"Sound/Game/Sfx/range_arrow"},
            {SFXINDEX.Warning,"Sound/Game/Sfx/warning"},
            {SFXINDEX.Scroll,"Sound/Game/EFF/007_BUTTON_SELECT"},
			{SFXINDEX.DailyBonus,"Sound/MainMenu/dailybonus"},
			{SFXINDEX.Ui_machine,"Sound/MainMenu/ui_machine"},
			{SFXINDEX.Gacha_mana,"Sound/MainMenu/gacha_mana"},
			{SFXINDEX.Gacha_norm,"Sound/MainMenu/gacha_norm"},
            {SFXINDEX.gacha_norm_1,"Sound/MainMenu/gacha_norm_1"},
            {SFXINDEX.Gacha_run,"Sound/MainMenu/gacha_run"},
			{SFXINDEX.Mix_link,"Sound/MainMenu/mix_link"},
			{SFXINDEX.New_mon,"Sound/MainMenu/new_mon"},
			{SFXINDEX.Ui_battle,"Sound/MainMenu/ui_battle"},
			{SFXINDEX.Ui_dna,"Sound/MainMenu/ui_dna"},
			{SFXINDEX.Ui_map,"Sound/MainMenu/ui_map"},
			{SFXINDEX.Ui_mon,"Sound/MainMenu/ui_mon"},
			{SFXINDEX.Ui_vs,"Sound/MainMenu/ui_vs"},
			{SFXINDEX.Unit_max,"Sound/MainMenu/unit_max"},
			{SFXINDEX.Unit_up1,"Sound/MainMenu/unit_up1"},
			{SFXINDEX.Unit_up2,"Sound/MainMenu/unit_up2"},
			{SFXINDEX.Unit_up3,"Sound/MainMenu/unit_up3"},
			{SFXINDEX.Unit_up4,"Sound/MainMenu/unit_up4"},
			{SFXINDEX.Unit_up4_1,"Sound/MainMenu/unit_up4-1"},
			{SFXINDEX.Unit_up4_2,"Sound/MainMenu/unit_up4-2"},
			{SFXINDEX.Game_start,"Sound/MainMenu/game_start"},
			{SFXINDEX.Gacha_page1,"Sound/MainMenu/Gacha_page1"},
			{SFXINDEX.GageLoop,"Sound/Game/Sfx/level_fillup"},
			{SFXINDEX.HeroInt,"Sound/Game/sfx/heroint"},
			{SFXINDEX.MonsterLvUp,"Sound/Game/sfx/monster_levup"},
			{SFXINDEX.hero_summon,"Sound/MainMenu/hero_summon"},
			{SFXINDEX.machine_up,"Sound/MainMenu/machine_up"},
			{SFXINDEX.PowerUp_end1,"Sound/MainMenu/PowerUp_end1"},
			{SFXINDEX.PowerUp_end2,"Sound/MainMenu/PowerUp_end2"},
			{SFXINDEX.PowerUp_end3,"Sound/MainMenu/PowerUp_end3"},			
			{SFXINDEX.PowerUp_run,"Sound/MainMenu/PowerUp_run"},
			{SFXINDEX.unit_summon,"Sound/MainMenu/unit_summon"},
			{SFXINDEX.run_title,"Sound/MainMenu/run_title"},		
			{SFXINDEX.buff_on,"Sound/MainMenu/buff_on"},
			{SFXINDEX.gacha_merge,"Sound/MainMenu/gacha_merge"},
            {SFXINDEX.MISS,"Sound/Game/EFF/003_MISS"},    
            {SFXINDEX.POPUP,"Sound/Game/EFF/004_POPUP"},
            {SFXINDEX.TRASHTHROW,"Sound/Game/EFF/006_TRASH_THROW"},
            {SFXINDEX.BUTTONSELECT,"Sound/Game/EFF/007_BUTTON_SELECT"},
            {SFXINDEX.COMPLETE,"Sound/Game/EFF/Complete_01"},
            {SFXINDEX.SUMMON,"Sound/Game/EFF/Summon"},
            {SFXINDEX.REPAIR,"Sound/Game/Sfx/Repair"},
            {SFXINDEX.QuestComplete,"Sound/MainMenu/QuestComplete"},
            {SFXINDEX.QuestCompleteMessage,"Sound/MainMenu/QuestCompleteMessage"},

            // 아이템 획득
            {SFXINDEX.Itemget,"Sound/Game/Sfx/Itemget"},                  

            {SFXINDEX.Zaira_Grr_01,"Sound/Assist/Zaira_Grr_01"},
            {SFXINDEX.Zaira_haha_01,"Sound/Assist/Zaira_haha_01"},
            {SFXINDEX.Zaira_haha_03,"Sound/Assist/Zaira_haha_03"},
            {SFXINDEX.Zaira_HAHAA_03,"Sound/Assist/Zaira_HAHAA_03"},
            {SFXINDEX.Zaira_Hey_01,"Sound/Assist/Zaira_Hey_01"},
            {SFXINDEX.Zaira_Hey_04,"Sound/Assist/Zaira_Hey_04"},
            {SFXINDEX.Zaira_huh_01,"Sound/Assist/Zaira_huh_01"},
            {SFXINDEX.Zaira_huh_02,"Sound/Assist/Zaira_huh_02"},
            {SFXINDEX.Zaira_Oh_01,"Sound/Assist/Zaira_Oh_01"},
            {SFXINDEX.Zaira_Oh_02,"Sound/Assist/Zaira_Oh_02"},
            {SFXINDEX.Zaira_Oh_03,"Sound/Assist/Zaira_Oh_03"},
            {SFXINDEX.Zaira_Uhhuh_01,"Sound/Assist/Zaira_Uhhuh_01"}
        }; 

        // Walks every enum value from Title up to 63 and looks each one up in the path table. Any
        // value in that range without an entry makes the indexer throw KeyNotFoundException, and
        // values from 64 on are never loaded, so the table and this bound must change together.
        for (SFXINDEX i = SFXINDEX.Title; (int)i < 64; i++)
        {
            this.DicSfx[i] = Resources.Load(dic[i], typeof(AudioClip)) as AudioClip;
            
        }

        // The three effect sources start as one-shot sources; the play methods set loop again on
        // each call.
        SfxAudio = gameObject.AddComponent<AudioSource>();
        SfxAudio.volume = 1.0f;
        SfxAudio.loop = false;
        SfxAudio.playOnAwake = false;
        SfxAudio.Stop();



        SfxEffect = gameObject.AddComponent<AudioSource>();
        SfxEffect.volume = 1.0f;
        SfxEffect.loop = false;
        SfxEffect.playOnAwake = false;
        SfxEffect.Stop();

        SfxBtn = gameObject.AddComponent<AudioSource>();
        SfxBtn.volume = 1.0f;
        SfxBtn.loop = false;
        SfxBtn.playOnAwake = false;
        SfxBtn.Stop();

        // Music is the one source set to loop here, because PlayBgm assigns a clip without
        // touching loop.
        BgmAudio = gameObject.AddComponent<AudioSource>();
        BgmAudio.volume = 1.0f;
        BgmAudio.loop = true;
        BgmAudio.playOnAwake = false;
        BgmAudio.Stop();

        // This looping is overwritten by each PlayAssist call, which sets loop from its argument.
        AssistAudio = gameObject.AddComponent<AudioSource>();
        AssistAudio.volume = 1.0f;
        AssistAudio.loop = true;
        AssistAudio.playOnAwake = false;
        AssistAudio.Stop();
    }

    public void Play(SFXINDEX eIndex, bool bLoop = false)
    {
        if (false == OptionEffect)
        {
            return;
        }

        // Unknown indexes are skipped silently here, whereas PlayEffect and PlayAssist index the
        // dictionary directly and throw KeyNotFoundException.
        if(false == DicSfx.ContainsKey(eIndex))
        {
            return;
        }

        SfxAudio.clip = DicSfx[eIndex];
        SfxAudio.loop = bLoop;
        SfxAudio.Play();
    }

    public void PlayEffect(SFXINDEX eIndex, bool bLoop = false)
    {
        if (false == OptionEffect)
        {
            return;
        }

        SfxEffect.clip = DicSfx[eIndex];
        SfxEffect.loop = bLoop;
        SfxEffect.Play();
    }

    public void PlayBtn(SFXINDEX eIndex)
    {
        if (false == OptionEffect)
        {
            return;
        }

        if (true == DicSfx.ContainsKey(eIndex))
        {
            SfxBtn.clip = DicSfx[eIndex];
            SfxBtn.loop = false;
            SfxBtn.Play();
        }
    }

    public void Stop(SFXINDEX eIndex)
    {
        SfxAudio.Stop();
    }

    public void StopEffect(SFXINDEX eIndex)
    {
        SfxEffect.Stop();
    }

    public void PlayBgm(AudioClip aTemp)
    {
        // Playback starts even when music is off, only at volume 0, so OptionBgm can later unmute
        // the same track in place.
        BgmAudio.clip = aTemp;
        BgmAudio.Play();
        if (OptionBgm)
        {
            BgmAudio.volume = 1.0f;
        }
        else
        {
            BgmAudio.volume = 0.0f;
        }
    }

    /// <summary>
    /// Hold-to-repeat state: m_fEndTime counts time since the last PlayOnPressBtn call and
    /// m_fOnTime counts time since the last repeat; both advance in Update only while m_bOnPress is
    /// true.
    /// </summary>
    public bool m_bOnPress = false;
    float m_fEndTime = 0.0f;
    float m_fOnTime = 0.0f;
    /// <summary>
    /// Must be called on every frame the button is held. Each call resets the release timer, but
    /// only the first call of a press picks the clip, so changing eIndex mid-press has no effect.
    /// The call itself plays nothing; the first sound comes from Update after 0.25 s.
    /// </summary>
    public void PlayOnPressBtn(SFXINDEX eIndex)
    {
        if (false == OptionEffect)
        {
            return;
        }

        m_fEndTime = 0.0f;
        if(false == m_bOnPress)
        {
            SfxBtn.clip = DicSfx[eIndex];
            m_fOnTime = 0.0f;
        }

        m_bOnPress = true;
    }

    public void StopBgm()
    {
        BgmAudio.volume = 0.0f;
    }

    public void RestartBgm()
    {
        if (OptionBgm)
        {
            BgmAudio.volume = 1.0f;
        }
        else
        {
            BgmAudio.volume = 0.0f;
        }
    }
    public void TotalSoundVolume(float fVol)
    {
        // Sets the global listener volume, which scales every source here, music included,
        // independently of the OptionBgm and OptionEffect flags.
        AudioListener.volume = fVol;
    }

    public void PlaySfxAudioSource(AudioSource aTemp, bool bLoop = false)
    {
        if (false == OptionEffect)
        {
            return;
        }

        // This only turns looping on; with bLoop false, a source that already loops keeps looping.
        if(true == bLoop)
        {
            aTemp.loop = true;
        }

        aTemp.Play();
    }

    void Update()
    {
        if(true == m_bOnPress)
        {
            m_fEndTime += Time.deltaTime;
            m_fOnTime += Time.deltaTime;
            // Example at 60 fps: a call on every frame keeps m_fEndTime near 0.017, so the press
            // stays active, and it ends about 0.1 s after the last call. Meanwhile m_fOnTime
            // passes 0.25 after about 16 frames, which replays the button clip roughly four times
            // a second.
            if (0.1f < m_fEndTime)
            {
                m_bOnPress = false;
            }
            if(0.25f < m_fOnTime)
            {
                SfxBtn.Play();
                m_fOnTime = 0.0f;
            }
        }
    }

    public void PlayAssist(SFXINDEX eIndex, bool bLoop = false)
    {
        if (false == OptionEffect)
        {
            return;
        }

        AssistAudio.clip = DicSfx[eIndex];
        AssistAudio.loop = bLoop;
        AssistAudio.Play();
    }

    public void StopAssist(SFXINDEX eIndex)
    {
        AssistAudio.Stop();
    }
}

using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;

public class DVDPlayerController : DiscRotater
{
    [Serializable]
    public class VideoClipStruct
    {
        [SerializeField]
        protected VideoClip m_VideoClipAndroid;

        [SerializeField]
        protected VideoClip m_VideoClipIOS;

        [SerializeField]
        protected VideoClip m_VideoClipAmazon;

        public VideoClip PlatformSpecificClip { get { return m_VideoClipAndroid; } }

        public GameEnums.eVideoType m_VideoType;
    }

    [Serializable]
    public class SlideshowStruct
    {
        [SerializeField]
        protected Texture2D[] m_StillsIOSAndroid;

        [SerializeField]
        protected Texture2D[] m_StillsAmazon;

        public Texture2D[] PlatformSpecificStill { get { return m_StillsIOSAndroid; } }

        public GameEnums.eVideoType m_VideoType;

        public string m_Id;
    }

    [Serializable]
    public class VideoPlayerStruct
    {
        public VideoPlayerStruct(VideoPlayer videoPlayer, GameEnums.eVideoType videoType)
        {
            m_VideoPlayer = videoPlayer;
            m_VideoType = videoType;
        }

        public VideoPlayer m_VideoPlayer;
        public GameEnums.eVideoType m_VideoType;
    }

    public GameEnums.eVideoType SelectedVideoType { get { return m_SelectedMovieType; } }

    public RenderTexture m_TVRenderTexture;

    private const float SLIDESHOW_STILL_TIME = 5f;

    private const float VIDEO_SWITCH_TIME = 2f;

    [SerializeField]
    private StackableComponent m_StackableComponent;

    [SerializeField]
    private MeshRenderer m_MovieScreen;

    [SerializeField]
    private Material m_VideoMaterial;

    [SerializeField]
    protected GameObject m_HolidaysText;

    [SerializeField]
    private List<VideoClipStruct> m_VideoClipList;

    private GameEnums.eVideoType m_SelectedMovieType;

    private BDHTierSystemService.eFeatureStatus m_TVFeatureStatus;

    [SerializeField]
    private List<SlideshowStruct> m_SlideshowList;

    private int m_StillIndex;

    private Timer m_Timer = new Timer(VIDEO_SWITCH_TIME, false);

    private SlideshowStruct m_CurrentSlideshow;

    private VideoPlayerStruct m_CurrentVideoPlayer;

    private bool m_CanTakeDisc = true;

    private List<VideoPlayerStruct> m_VideoPlayers = new List<VideoPlayerStruct>();

    private Timer m_SlideshowTimer = new Timer(SLIDESHOW_STILL_TIME, false);

    private event Action<bool> m_OnPlayerStatusChanged;

    public event Action<bool> OnPlayerStatusChanged
    {
        add
        {
            m_OnPlayerStatusChanged -= value;
            m_OnPlayerStatusChanged += value;
        }

        remove
        {
            m_OnPlayerStatusChanged -= value;
        }
    }

    public bool HasDVD
    {
        get { return m_HasDisc; }
    }

    protected bool IsLowEndDevice
    {
        get { return m_TVFeatureStatus == BDHTierSystemService.eFeatureStatus.LOW || m_TVFeatureStatus == BDHTierSystemService.eFeatureStatus.DISABLED; }
    }

    private void Awake()
    {
        UpdateHolidayText();

        if (m_StackableComponent != null)
        {
            m_StackableComponent.m_OnAttached += OnAttached;
            m_StackableComponent.m_OnDetached += OnDetached;
        }

        m_Timer.m_OnDone += OnTimerDone;

        // Get the status of tv's video quality
        m_TVFeatureStatus = ApplicationServices.Instance.BDHTierSystem.GetFeatureStatus(BDHTierSystemService.eFeatureID.TV_VIDEO_QUALITY);

        //If the status is low, use a slideshow instead of playing a video.
        if (IsLowEndDevice)
        {
            PlaySlideshow(GameEnums.eVideoType.WEATHER);

            // Holiday text is always off for low
            m_HolidaysText.SetActive(false);
        }
        else    //If it is high or medium, use the VideoPlayers to display the clips.
        {
            TrySetupVideoPlayers();

            m_VideoMaterial.mainTexture = m_TVRenderTexture;

            VideoPlayerStruct weatherVideoPlayer = m_VideoPlayers.Find(x => x.m_VideoType == GameEnums.eVideoType.WEATHER);
            if (weatherVideoPlayer != null)
            {
                PlayClip(weatherVideoPlayer);

                UpdateHolidayText();
            }
        }
    }


    private void OnDestroy()
    {
        if (m_VideoPlayers != null && m_VideoPlayers.Count > 0)
        {
            for (int i = 0; i < m_VideoPlayers.Count; ++i)
            {
                if (m_VideoPlayers[i] != null && m_VideoPlayers[i].m_VideoPlayer != null)
                {
                    try
                    {
                        m_VideoPlayers[i].m_VideoPlayer.Stop();
                    }
                    catch (Exception)
                    {
                        //We were catching errors from trying to stop a prepared video player (despite our null and validity checks), which isn't a fatal error. Ignore it.
                    }
                }
            }
        }

        if (m_CurrentVideoPlayer != null && m_CurrentVideoPlayer.m_VideoPlayer != null)
        {
            m_CurrentVideoPlayer.m_VideoPlayer.targetTexture = null;
        }

        m_VideoPlayers.Clear();

        if (m_StackableComponent != null)
        {
            m_StackableComponent.m_OnAttached -= OnAttached;
            m_StackableComponent.m_OnDetached -= OnDetached;
        }

        if (m_SlideshowTimer != null)
        {
            m_SlideshowTimer.Stop();
            m_SlideshowTimer.m_OnDone = null;
        }

        if (m_Timer != null)
        {
            m_Timer.Stop();
            m_Timer.m_OnDone = null;
            m_Timer = null;
        }
    }

    protected override void Update()
    {
        base.Update();

        if (m_SlideshowTimer != null)
        {
            m_SlideshowTimer.Update();
        }

        if (m_Timer != null)
        {
            m_Timer.Update();
        }           
    }

    public void StopPlayback()
    {
        if (m_CurrentVideoPlayer != null)
        {
            m_CurrentVideoPlayer.m_VideoPlayer.Pause();
        }
    }

    public void StartPlayback()
    {
        if (m_CurrentVideoPlayer != null)
        {
            m_CurrentVideoPlayer.m_VideoPlayer.Play();
        }
    }


    private void OnAttached(Transform anchor, InteractiveObject interactiveObject)
    {
        if (m_CanTakeDisc)
        {
            m_StackableComponent.IsReceivingItems = false;

            if (IsLowEndDevice)
            {
                m_CurrentSlideshow = m_SlideshowList.Find(x => x.m_Id == interactiveObject.CachedFormattedName);

                //Attempt to play the clip if we can find one for this object formatted name.
                PlayStill();
            }
            else
            {
                if (interactiveObject != null)
                {
                    DVDStackableComponent dvd = interactiveObject.GetInteractiveComponent<DVDStackableComponent>();
                    if (dvd != null)
                    {
                        VideoPlayerStruct playerStruct = m_VideoPlayers.Find(x => x.m_VideoType == dvd.VideoType);

                        if (playerStruct != null)
                        {
                            PlayClip(playerStruct);
                            m_SelectedMovieType = playerStruct.m_VideoType;
                        }
                    }    
                }
            }

            m_HasDisc = true;
            StartAnimation();

            InvokeOnPlayerStatusChanged(true);

            //Hide the holiday text since we don't want to show it while there is a dvd playing on the TV
            m_HolidaysText.SetActive(false);

            //Start our cool down process
            m_Timer.Start();
        }
    }

    private void OnDetached(Transform anchor, InteractiveObject interactiveObject)
    {
        if (IsLowEndDevice)
        {
            m_SlideshowTimer.Stop();
            m_StillIndex = 0;

            PlaySlideshow(GameEnums.eVideoType.WEATHER);
        }
        else
        {
            VideoPlayerStruct playerStruct = m_VideoPlayers.Find(x => x.m_VideoType == GameEnums.eVideoType.WEATHER);
            if (playerStruct != null)
            {
                PlayClip(playerStruct);
                m_SelectedMovieType = GameEnums.eVideoType.WEATHER;
            }
        }

        // Hide the text since no dvd is playing
        m_HolidaysText.SetActive(false);

        m_HasDisc = false;

        StopAnimation();

        InvokeOnPlayerStatusChanged(false);
    }


    private void InvokeOnPlayerStatusChanged(bool isOn)
    {
        if (m_OnPlayerStatusChanged != null)
        {
            m_OnPlayerStatusChanged(isOn);
        }
    }


    private void PlayClip(VideoPlayerStruct videoPlayer)
    {
        if (videoPlayer != null)
        {
            //When we play a clip, ensure the movie screen is visible.
            if (m_MovieScreen != null)
            {
                m_MovieScreen.enabled = true;
            }

            //Instantly pause the current video player and set it to have no target texture.
            if (m_CurrentVideoPlayer != null)
            {
                m_CurrentVideoPlayer.m_VideoPlayer.Pause();
                m_CurrentVideoPlayer.m_VideoPlayer.targetTexture = null;
            }

            m_CurrentVideoPlayer = videoPlayer;
            videoPlayer.m_VideoPlayer.targetTexture = m_TVRenderTexture;
            m_CurrentVideoPlayer.m_VideoPlayer.Play();
        }
        else
        {
#if UNITY_EDITOR
            Debug.LogError("Unable to find slideshow matching object's formatted name.");
#endif
        }
    }


    private void PlayStill()
    {
        if (m_VideoMaterial != null &&
            m_CurrentSlideshow != null &&
            m_CurrentSlideshow.PlatformSpecificStill != null &&
            m_CurrentSlideshow.PlatformSpecificStill.Length > m_StillIndex)
        {
            m_VideoMaterial.mainTexture = m_CurrentSlideshow.PlatformSpecificStill[m_StillIndex];


            //Tell the slideshow timer to call into the next still when the timer finishes and start it going.
            if (m_SlideshowTimer != null)
            {
                m_SlideshowTimer.m_OnDone = IterateSlideshow;
                m_SlideshowTimer.Restart();
            }
        }
    }


    private void IterateSlideshow()
    {
        if (m_StillIndex < m_CurrentSlideshow.PlatformSpecificStill.Length - 1)
        {
            m_StillIndex++;
        }
        else
        {
            m_StillIndex = 0;
        }

        PlaySlideshow(m_CurrentSlideshow.m_VideoType);
    }


    private void PlaySlideshow(GameEnums.eVideoType videoType)
    {
        if (videoType != GameEnums.eVideoType.NONE)
        {
            if (m_MovieScreen != null)
            {
                m_MovieScreen.enabled = true;
            }

            if (m_VideoMaterial != null)
            {
                //If we haven't sent in a video type for a slideshow yet or it's different, find the appropriate slideshow.
                if (m_CurrentSlideshow == null || m_CurrentSlideshow.m_VideoType != videoType)
                {
                    m_CurrentSlideshow = m_SlideshowList.Find(x => x.m_VideoType == videoType);
                    m_SelectedMovieType = m_CurrentSlideshow.m_VideoType;
                }                

                //Attempt to play the still of the current slideshow.
                PlayStill();
            }
        }     
    }


    private void OnTimerDone()
    {
        m_StackableComponent.IsReceivingItems = true;

        // Reset the cooldown timer
        m_Timer.Reset();
    }

    private void TrySetupVideoPlayers()
    {
        if (!IsLowEndDevice)
        {
            for (int i = 0; i < m_VideoClipList.Count; ++i)
            {
                VideoPlayerStruct videoPlayer = new VideoPlayerStruct(gameObject.AddComponent<VideoPlayer>(), m_VideoClipList[i].m_VideoType);

                videoPlayer.m_VideoPlayer.aspectRatio = VideoAspectRatio.Stretch;
                videoPlayer.m_VideoPlayer.renderMode = VideoRenderMode.RenderTexture;

                videoPlayer.m_VideoPlayer.playOnAwake = false;
                videoPlayer.m_VideoPlayer.isLooping = true;

                videoPlayer.m_VideoPlayer.waitForFirstFrame = true;

                videoPlayer.m_VideoPlayer.clip = m_VideoClipList[i].PlatformSpecificClip;

                m_VideoPlayers.Add(videoPlayer);

                videoPlayer.m_VideoPlayer.Prepare();
            }
        }
    }

    private void UpdateHolidayText()
    {
        if (m_SelectedMovieType == GameEnums.eVideoType.WEATHER)
        {
            m_HolidaysText.SetActive(true);
        }
        else
        {
            m_HolidaysText.SetActive(false);
        }
    }
}

/*
 * Boots the app and switches between its screens, each a GameObject that is shown or hidden. Init
 * registers each screen controller in tLayouts, hides every screen and shows the fade overlay, and
 * Start opens the splash half a second later. LayoutTransition fades out, releases the current
 * screen and shared services, then activates and initializes the target and fades back in.
 * gLoading stays true through all of this, so Update skips input, back handling and the screen's
 * per-frame Process.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake so other components can reach it from their Start; if two exist, the last one
    /// to wake is kept.
    /// </summary>
    public static GameManager Instance;


    [HideInInspector]
    public bool gPaused;

    [HideInInspector]
    public bool gLoading;

    [HideInInspector]
    public Dictionary<Scenes, SceneReference> tLayouts;



    /// <summary>
    /// None until the first transition; LayoutTransition checks for None to skip fading out and
    /// releasing a previous screen.
    /// </summary>
    public Scenes gSceneName;
    /// <summary>
    /// Starts as a reference with no callbacks, so Update can check Process for null before any
    /// screen has opened.
    /// </summary>
    public SceneReference gLayout;

    /// <summary>
    /// Overlay faded by SceneTransition: it stays active and opaque between a fade-out and the next
    /// fade-in, and is hidden when a fade-in ends.
    /// </summary>
    public GameObject fadeScreen;
    /// <summary>
    /// Seconds per fade; one screen change runs two fades, so 0.5 gives about one second.
    /// </summary>
    public float fadeTime = 0.5f;

    
    /// <summary>
    /// Time.time of the last back press on the bare menu, used to detect a second press within one
    /// second.
    /// </summary>
    float click_time;

    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        // Runs before the delayed LoadMenu, so tLayouts and the services exist before the first
        // transition.
        Init();

        // при запуске приложения ничего нельзя нажимать, инициализировать можно
        Invoke("LoadMenu", 0.5f);
        
        GoogleAnalytics.Instance.LogEvent("StartApplication", "StartApplication", "", 0);
    }

    void LoadMenu()
    {
        // The splash opens the menu itself.
        LayoutTransition(Scenes.Splash);
    }




    //рандомный enum
    public static T GetRandomEnum<T>()
    {
        // GetValues returns every declared member, so for Scenes the result can also be None.
        Array values = Enum.GetValues(typeof(T));
        // Integer Random.Range excludes its upper bound, so with 5 members the index is 0 to 4.
        return (T)values.GetValue(UnityEngine.Random.Range(0, values.Length));
    }


    #region [LAYOUT MANAGEMENT]

    /// <summary>
    /// None means no screen is open and has no entry in tLayouts.
    /// </summary>
    public enum Scenes
    {
        None,
        Menu,
        Playground,
        Splash,
        HowToPlay,
    }


    // класс ссылка на лайоут
    public class SceneReference
    {
        /// <summary>
        /// Root object of the screen, activated and deactivated by LayoutTransition.
        /// </summary>
        public GameObject reference;

        /// <summary>
        /// Called by LayoutTransition on opening and closing and by Update each frame while not
        /// loading; any of them may be null.
        /// </summary>
        public Callback Init;
        public Callback Release;
        public Callback Process;

        public SceneReference(GameObject _reference = null, Callback _Init = null, Callback _Release = null, Callback _Process = null)
        {
            reference = _reference;
            Init = _Init;
            Release = _Release;
            Process = _Process;
        }
    }

    void AddLayout(Scenes scene, BaseController layout)
    {
        // Stores the controller's methods as delegates, so GameManager needs no knowledge of the
        // concrete controller; Add throws if the same scene is registered twice.
        tLayouts.Add(scene, new SceneReference(layout.self, layout.Init, layout.Release, layout.Process));
    }
    #endregion


    void Init()
    {
        GTransitions.Init();
        AudioController.Init();


        tLayouts = new Dictionary<Scenes, SceneReference>();

        // Each controller's Instance must already be set by its Awake, which Unity runs before
        // this Start.
        AddLayout(Scenes.Menu, MenuController.Instance);
        AddLayout(Scenes.Playground, PlaygroundController.Instance);
        AddLayout(Scenes.Splash, SplashController.Instance);
        AddLayout(Scenes.HowToPlay, HowToPlayController.Instance);


        PrepareLayouts();

        gSceneName = Scenes.None;
        gLayout = new SceneReference(null, null, null, null);


        InputManager.Instance.Init();


        Languages.Instance.Init();
        LanguageAudio.Instance.Init();

        ItemsController.Instance.PreloadSounds();

        // админ и фейсбук
        ManagerGoogle.Instance.Init();
    }

    //неактивны и скрыты
    void PrepareLayouts()
    {
        foreach (KeyValuePair<Scenes, SceneReference> p in tLayouts)
        {
            p.Value.reference.SetActive(false);
        }

        // The overlay starts out active so the first fade-in has something to fade.
        fadeScreen.SetActive(true);
    }


    //Пауза игры
    public void Pause(bool pause)
    {
    }




    #region [SYSTEM BUTTONS]

    public void ExitGame()
    {
        PlayerPrefs.Save();
        Application.Quit();
    }


    public void OnApplicationPause(bool pause)
    {
        // Stops time-scaled updates while the app is paused, and restores them on resume.
        Time.timeScale = pause ? 0 : 1;


        // Runs on both pause and resume: if the game screen is open and not yet paused, it opens
        // the in-game pause.
        if (gSceneName == Scenes.Playground && 
            !PlaygroundController.Instance.IsPaused()){
            PlaygroundController.Instance.EnablePause(true);
        }
    }

    public void OnApplicationQuit()
    {
        GoogleAnalytics.Instance.LogEvent("CloseApplication", "CloseApplication", "", 0);
        PlayerPrefs.Save();
    }

    // нажата кнопка назад на телефоне
    public void LayoutBack()
    {
        // The back key acts only on the menu and game screens; on other screens it is ignored.
        if (gSceneName == Scenes.Menu)
        {
            // если ни на какую кнопку не нажали, а просто настройки показали
            if (!SettingsController.Instance.IsAnimating())
            {
                // если открыт выбор типа игр
                if (SettingsController.Instance.IsChoosenEnabled())
                {
                    SettingsController.Instance.EnableChoosen(false);
                }

                // если открыт диалог настроек
                else if (SettingsController.Instance.IsSettingEnabled())
                {
                    SettingsController.Instance.EnableSettings(false);
                }

                // если все ок и мы в основном меню
                else if (Time.time - click_time < 1)
                {
                    ExitGame();
                }

                else
                {
                    click_time = Time.time;
                }
            }
        }


        else if (gSceneName == Scenes.Playground)
        {
            // если в паузе то не разрешаем закрыть игру через кнопку
            if (!PlaygroundController.Instance.IsMustPaused())
            {
                // если экран help включен значит мы просто посмотреть его выбрали
                if (PlaygroundController.Instance.IsHelpEnabled())
                {
                    // проверяем что мы не во время анимации
                    if (!PlaygroundController.Instance.IsScreenAnimating())
                    {
                        PlaygroundController.Instance.EnableHelpScreen(false);
                    }
                }

                // если все ок, мы просто в игре и можем в паузу перейти и выйти
                else
                {
                    if (!PlaygroundController.Instance.IsScreenAnimating())
                    {
                        // Toggles the in-game pause, but not while the screen is animating.
                        PlaygroundController.Instance.EnablePause(!PlaygroundController.Instance.IsGamePaused());
                    }
                }
            }
        }
    }

    #endregion

    // переход на другую сцену
    public void SceneTransition(bool open, Callback callback)
    {
        if (open)
        {
            // When opening, the overlay is hidden only after its fade finishes, and then the
            // caller's callback runs.
            Callback c = () =>
            {
                fadeScreen.SetActive(false);

                if (callback != null)
                {
                    callback();
                }
            };

            GEffects.Fade(fadeScreen, fadeTime, 1, 0, 0, null, c);
        }

        else
        {
            // When closing, the overlay is turned on first so it can fade over the old screen; the
            // callback runs once the fade ends.
            fadeScreen.SetActive(true);
            GEffects.Fade(fadeScreen, fadeTime, 0, 1, 0, null, callback);
        }
    }


    // смена лайоутов
    public void LayoutTransition(Scenes to)
    {
        gLoading = true;

        // Runs either at once on first launch or after the old screen is covered and released.
        Callback StartLayout = () =>
        {
            SceneReference layout = tLayouts[to];
            gSceneName = to;
            gLayout = layout;

            layout.reference.SetActive(true);
            if (layout.Init != null)
            {
                layout.Init();
            }

            GoogleAnalytics.Instance.LogScreen(gSceneName.ToString());

            SceneTransition(true, () =>
            {
                gLoading = false;
            });  
        };


        // если не первый запуск
        if (gSceneName != Scenes.None)
        {
            // Captured before fading so the release targets the screen being left, even though
            // gSceneName changes inside StartLayout.
            SceneReference _layout = tLayouts[gSceneName];

            SceneTransition(false, () =>
                {
                    if (_layout.Release != null)
                    {
                        _layout.Release();
                    }
                    _layout.reference.SetActive(false);


                    // Shared services are reset while the overlay covers everything and before the
                    // new screen's Init, so no input focus or audio carries over.
                    InputManager.Instance.Release();
                    GTransitions.Release();



                    AudioController.Release();
                    System.GC.Collect();

                    StartLayout();
                });
        }

        else
        {
            // First launch: there is no screen to release, and PrepareLayouts has already shown
            // the overlay.
            StartLayout();
        }

    }
    
    void Update()
    {
        // Transitions advance every frame, even during loading, unlike input and Process.
        GTransitions.Update();

        if (!gLoading)
        {
            InputManager.Instance.Process();

            // нажатие кнопки назад
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                LayoutBack();
            }

            if (gLayout.Process != null)
            {
                gLayout.Process();
            }
        }

        
    }

}

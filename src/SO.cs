/*
 * Publishes inspector-assigned settings assets as global SOSingleton instances and sets
 * engine-wide options before default-order scripts start. Awake turns off automatic physics
 * stepping and transform syncing, calls INIT on every loaded SOSSingletonBase, and copies each
 * serialized field into the matching SOSingleton<T>._instance. It then configures DOTween,
 * localization and the crash-log size. Start waits for ABTestHandler to initialize, updates the
 * A/B cohort and loads build scene 1.
 */
using System;
using System.Collections;
using TalroDor.DrawClimber;
using TalroDor.DrawClimber.Upgrade;
using TalroDor.Internal.ABTests;
using TalroDor.Internal.Settings;
using TalroDor.Internal.Settings.Editor;
using TalroDor.Internal.Settings.UI;
using TalroDor.Internal.UI;
using UnityEngine;
using UnityEngine.CrashReportHandler;
using Random = UnityEngine.Random;

/// <summary>
/// Order -10 runs this Awake before scripts at the default order 0, so those scripts find the
/// singletons already assigned.
/// </summary>
[DefaultExecutionOrder(-10)]
public class SO : Sirenix.OdinInspector.SerializedMonoBehaviour
{
    [SerializeField] private MenuManagerSettings _MenuManagerSettings;
    [SerializeField] private CurrentLevel _CurrentLevel;
    [SerializeField] private ArmUpgradePack _ArmUpgradePack;
    [SerializeField] private SplineSkinPack _SplineSkinPack;
    [SerializeField] private ItemsByLevlelsNumHelper _ItemsByLevlelsNumHelper;
    [SerializeField] private LevelManager _LevelManager;
    [SerializeField] private LevelManagerInterface _LevelManagerInterface;
    [SerializeField] private IGlobalVariables globalVariables;
    [SerializeField] private AASauceSettings _AASauceSettings;
    [SerializeField] private ColorManager _ColorManager;
    [SerializeField] private IColorManager _IColorManager;
    [SerializeField] private FeverSettings _FeverSettings;
    [SerializeField] private AAABTests _AAABTests;
    [SerializeField] private AnalyticsEventValidator _AnalyticsEventValidator;
    [SerializeField] private RewardManagerSettings _RewardManagerSettings;
    [SerializeField] private ButtonNextLevelSettings _ButtonNextLevelSettings;
    [SerializeField] private ButtonRvClaimSettings _ButtonRvClaimSettings;
    [SerializeField] private ButtonStartSettings _ButtonStartSettings;
    [SerializeField] private GridBonusSettings _GridBonusSettings;
    [SerializeField] private PanelGameOverSettings _PanelGameOverSettings;
    [SerializeField] private PanelSuccessSettings _PanelSuccessSettings;
    [SerializeField] private ProgressBarGridSettings _ProgressBarGridSetting;
    [SerializeField] private ProgressBarIconSettings _ProgressBarIconSettings;
    [SerializeField] private ProgressBarSettings _ProgressBarSettings;
    [SerializeField] private StarPanelSettings _StarPanelSettings;
    /// <summary>
    /// Once this is set, a later Awake on the same instance skips everything after the physics
    /// flags.
    /// </summary>
    private bool isInit;

    /// <summary>
    /// Also callable from the inspector context menu. FindObjectsOfTypeAll returns loaded assets as
    /// well as scene objects, so singletons that no field here references also get INIT.
    /// </summary>
    [ContextMenu("INIT")]
    private void INIT()
    {
        var allSOSingletons = Resources.FindObjectsOfTypeAll<SOSSingletonBase>();
        print("allSOSingletons FindObjectsOfTypeAll count = " + allSOSingletons.Length);
        foreach (var soSSingletonBase in allSOSingletons)
        {
            soSSingletonBase.INIT();
        }
    }

    private void Awake()
    {
        // With auto-simulation off, physics advances only when code calls Physics.Simulate. With
        // auto-sync off, transform edits reach physics only at a simulation step or at
        // Physics.SyncTransforms.
        Physics.autoSimulation = false;
        Physics.autoSyncTransforms = false;
        
        print("SO Awake");
        if (isInit)
        {
            return;
        }
        
        // Runs before this method assigns any _instance.
        INIT();
        
        isInit = true;
        SOSingleton<MenuManagerSettings>._instance = _MenuManagerSettings;
        SOSingleton<ArmUpgradePack>._instance = _ArmUpgradePack;
        SOSingleton<SplineSkinPack>._instance = _SplineSkinPack;
        SOSingleton<ItemsByLevlelsNumHelper>._instance = _ItemsByLevlelsNumHelper;
        SOSingleton<CurrentLevel>._instance = _CurrentLevel;
        SOSingleton<IGlobalVariables>._instance = globalVariables;
        // Overwritten below by _LevelManagerInterface, just as the IColorManager entry is
        // overwritten by _IColorManager, so the later fields are the ones that remain registered.
        SOSingleton<LevelManagerInterface>._instance = _LevelManager;
        SOSingleton<AASauceSettings>._instance = _AASauceSettings;
        SOSingleton<IColorManager>._instance = _ColorManager;
        SOSingleton<FeverSettings>._instance = _FeverSettings;
        SOSingleton<AAABTests>._instance = _AAABTests;
        SOSingleton<LevelManagerInterface>._instance = _LevelManagerInterface;
        // _IColorManager must hold a ColorManager, or the two casts that follow throw. Those casts
        // hand it the same arm and spline packs registered above.
        SOSingleton<IColorManager>._instance = _IColorManager;
        ((ColorManager) _IColorManager).armUpgrades = _ArmUpgradePack;
        ((ColorManager) _IColorManager).splineSkins = _SplineSkinPack;
        SOSingleton<AnalyticsEventValidator>._instance = _AnalyticsEventValidator;
        SOSingleton<RewardManagerSettings>._instance = _RewardManagerSettings;
        SOSingleton<ButtonNextLevelSettings>._instance = _ButtonNextLevelSettings;
        SOSingleton<ButtonRvClaimSettings>._instance = _ButtonRvClaimSettings;
        SOSingleton<ButtonStartSettings>._instance = _ButtonStartSettings;
        SOSingleton<GridBonusSettings>._instance = _GridBonusSettings;
        SOSingleton<PanelGameOverSettings>._instance = _PanelGameOverSettings;
        SOSingleton<PanelSuccessSettings>._instance = _PanelSuccessSettings;
        SOSingleton<ProgressBarIconSettings>._instance = _ProgressBarIconSettings;
        SOSingleton<ProgressBarSettings>._instance = _ProgressBarSettings;
        SOSingleton<StarPanelSettings>._instance = _StarPanelSettings;
        SOSingleton<ProgressBarGridSettings>._instance = _ProgressBarGridSetting;

        // Editor runs get verbose DOTween logging and target-id tracking, while builds log only
        // errors.
        if (Application.isEditor)
        {
            DG.Tweening.DOTween.debugMode = true;
            DG.Tweening.DOTween.debugStoreTargetId = true;
            DG.Tweening.DOTween.showUnityEditorReport = true;
            DG.Tweening.DOTween.logBehaviour = DG.Tweening.LogBehaviour.Verbose;
        }
        else
        {
            DG.Tweening.DOTween.debugMode = false;
            DG.Tweening.DOTween.debugStoreTargetId = false;
            DG.Tweening.DOTween.showUnityEditorReport = false;
            DG.Tweening.DOTween.logBehaviour = DG.Tweening.LogBehaviour.ErrorsOnly;
        }

        DG.Tweening.DOTween.Init();
        
        TalroDor.Internal.Localization.AALocalizationManager.CheckIfEnglishOrChineseOrJapanese();
        
        // Keeps the last 25 log messages for inclusion in crash reports.
        CrashReportHandler.logBufferSize = 25;
    }

    private IEnumerator Start()
    {
        print("SO Start");
        yield return null;
        // Polls once per frame with no timeout, so if ABTestHandler never initializes, scene 1 is
        // never loaded.
        while (!ABTestHandler.isInit)
        {
            yield return null;
        }
        
        yield return null;
        yield return null;

        ABTestHandler.instance.UpdateCohort();
        
        // Single-mode load, which replaces the scenes currently open.
        UnityEngine.SceneManagement.SceneManager.LoadScene(1);
        
        yield return null;

        if (Application.isEditor)
        {
            Debug.Log("REMOTE CONFIG - START");
            RemoteConfig();
        }
    }

    void RemoteConfig()
    {
    }
}

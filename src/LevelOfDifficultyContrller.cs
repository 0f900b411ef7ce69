/*
 * Holds three inspector-set presets of gameplay tuning and copies the chosen one onto
 * ResourcesController._Instance. EasyLevel, MediumLevel and HardLevel share the same seven fields,
 * and SetLevelOfDifficulty copies each field by name. A field added to one preset therefore has to
 * be added to the other two and to every case. Scripts that read these shared values in their own
 * Start, such as the platform fall delay, only see the preset if this method ran first.
 */
using System;
using UnityEngine;

public class LevelOfDifficultyContrller : MonoBehaviour
{
    /// <summary>
    /// Serializable, so the nested preset appears in the inspector and is saved with the scene.
    /// </summary>
    [Serializable]
    public class EasyLevel
    {
        public float enemySpeed;
        public float projectileSpeed;
        public int health_count;
        public float time_before_fall;
        public float timeBeforeNextAttack;
        public float idleTime;
        /// <summary>
        /// An int, unlike the float timings; it is copied over unchanged.
        /// </summary>
        public int venom_probability;
    }

    [SerializeField]
    public EasyLevel easyLevel = new EasyLevel();

    [Serializable]
    public class MediumLevel
    {
        public float enemySpeed;
        public float projectileSpeed;
        public int health_count;
        public float time_before_fall;
        public float timeBeforeNextAttack;
        public float idleTime;
        public int venom_probability;
    }
    [SerializeField]
    public MediumLevel mediumLevel = new MediumLevel();

    [Serializable]
    public class HardLevel
    {
        public float enemySpeed;
        public float projectileSpeed;
        public int health_count;
        public float time_before_fall;
        public float timeBeforeNextAttack;
        public float idleTime;
        public int venom_probability;
    }
    [SerializeField]
    public HardLevel hardLLevel = new HardLevel();

    /// <summary>
    /// Each case overwrites all seven shared values. A value not named in the switch falls to
    /// default and leaves the earlier settings in place.
    /// </summary>
    public void SetLevelOfDifficulty(GameManager.LevelsOfDifficulty currentLevel)
    {
        switch (currentLevel)
        {
            case GameManager.LevelsOfDifficulty.easy:
                ResourcesController._Instance.enemySpeed = easyLevel.enemySpeed;
                ResourcesController._Instance.projectileSpeed = easyLevel.projectileSpeed;
                ResourcesController._Instance.health_count = easyLevel.health_count;
                ResourcesController._Instance.time_before_fall = easyLevel.time_before_fall;
                ResourcesController._Instance.timeBeforeNextAttack = easyLevel.timeBeforeNextAttack;
                ResourcesController._Instance.idleTime = easyLevel.idleTime;
                ResourcesController._Instance.venom_probability = easyLevel.venom_probability;
                break;
            case GameManager.LevelsOfDifficulty.medium:
                ResourcesController._Instance.enemySpeed = mediumLevel.enemySpeed;
                ResourcesController._Instance.projectileSpeed = mediumLevel.projectileSpeed;
                ResourcesController._Instance.health_count = mediumLevel.health_count;
                ResourcesController._Instance.time_before_fall = mediumLevel.time_before_fall;
                ResourcesController._Instance.timeBeforeNextAttack = mediumLevel.timeBeforeNextAttack;
                ResourcesController._Instance.idleTime = mediumLevel.idleTime;
                ResourcesController._Instance.venom_probability = mediumLevel.venom_probability;
                break;
            case GameManager.LevelsOfDifficulty.hard:
                ResourcesController._Instance.enemySpeed = hardLLevel.enemySpeed;
                ResourcesController._Instance.projectileSpeed = hardLLevel.projectileSpeed;
                ResourcesController._Instance.health_count = hardLLevel.health_count;
                ResourcesController._Instance.time_before_fall = hardLLevel.time_before_fall;
                ResourcesController._Instance.timeBeforeNextAttack = hardLLevel.timeBeforeNextAttack;
                ResourcesController._Instance.idleTime = hardLLevel.idleTime;
                ResourcesController._Instance.venom_probability = hardLLevel.venom_probability;
                break;
            default:
                break;
        }
    }
}

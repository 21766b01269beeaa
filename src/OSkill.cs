/*
 * Builds a lookup of skill and attack-effect prefabs for the current battle, keyed by name, then
 * holds the loading screen until that lookup is ready. init picks what to load from the battle
 * mode: test modes load every enum entry at once, while the other modes start coroutines that load
 * monster attack effects and then hero skills one frame at a time. Those coroutines, or the test
 * branch, set skillDone, which handleSceneLoading polls before it fills the progress bar, waits
 * for all coop players to report ready, removes the loading screen and unpauses the battle. The
 * casting methods then find loaded skills in skillTable by the skill's function name. The rest of
 * the file holds plain data types: an attack-data bundle, a buff template that builds fresh
 * BuffBase objects, and a cubic Bezier curve.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;

using Dorvimex.Game.Entity;
using Dorvimex.Game.IngameData;

using Operator = System.Char;

public class OSkillController : MonoBehaviour {
	/// <summary>
	/// Set in Awake and cleared in OnDestroy, so Instance is null before this component wakes and
	/// after it is destroyed.
	/// </summary>
	private static OSkillController _instance;
	public static OSkillController Instance { get { return _instance; } }

    public Transform fxContainer;
    /// <summary>
    /// startCastSkill copies this and triggerGems into the skill input before casting.
    /// </summary>
    public OSkillTriggerType skillTriggerType;
    public int triggerGems = 3;
    public string normalAttackPrefabName = string.Empty;
    /// <summary>
    /// startCastSkill writes this enum's name over the input's skill function name.
    /// </summary>
    public SkillNameEnum skillNameEnum;

    /// <summary>
    /// Holds both hero and monster skills and attack effects in one table, keyed by skill function
    /// name or by attack-effect name.
    /// </summary>
    public Dictionary<string, FullOSkill> skillTable = new Dictionary<string, FullOSkill>();
    public Dictionary<string, FullOSkill> attackEffectTable = new Dictionary<string, FullOSkill>();

    /// <summary>
    /// Becomes true only when the mode's loading has finished; handleSceneLoading waits on it
    /// before tearing down the loading screen.
    /// </summary>
    private bool skillDone = false;

	private void Awake() {
		_instance = this;
	}

	private void OnDestroy() {
		_instance = null;
	}

    /// <summary>
    /// Needs BattleContorller's game mode and fight data to be set first. handleSceneLoading is
    /// started in every mode, but only the listed modes set skillDone here or in the coroutines
    /// they start.
    /// </summary>
    public void init() {
        if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.InfinityTest || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.YggdrasilTest) {
            //Load monster and hero skill
            foreach (SkillNameEnum e in Enum.GetValues(typeof(SkillNameEnum))) {
                // Each enum name gives the prefab name "00_" plus that name, a folder of that name
                // under OSkill, and a bundle named after it with ".unity3d" appended.
                string prefabName = "00_" + e.ToString();
                string abName = e.ToString();
                // A preloaded prefab takes priority, and the asset bundle is read only when none
                // is found.
                GameObject preloadObject = GameplayPrefabHandler.Instance.GetPreloadPrefab(abName);
                FullOSkill fullOSkill = null;
                if (preloadObject != null) {
                    fullOSkill = preloadObject.GetComponent<FullOSkill>();
                } else {
                    fullOSkill = DorvimexAssetBundleReader.LoadAsset<FullOSkill>(prefabName, "Assets/Media/Ingame/OSkill/" + abName + "/{0}.prefab", abName + ".unity3d");
                }
                // This uses Add without a key check, unlike the other loaders, so it relies on the
                // table being empty and the enum names being distinct.
                if (fullOSkill != null)
                    skillTable.Add(abName, fullOSkill);
            }

            //Load attack effect
            foreach (AttackEffectEnum e in Enum.GetValues(typeof(AttackEffectEnum))) {
                // Runs after the skills, and AddAttackEffect skips names already in skillTable, so
                // an effect sharing a skill's name keeps the skill entry.
                AddAttackEffect(e.ToString());
            }

            // Everything in this branch loads synchronously, so loading is finished as soon as the
            // loops end.
            skillDone = true;
        } else if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.NormalFight || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.FarQuest || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.GuildDungeon) {
            //Load monster skill
            List<HeroDBEntity> heroList = new List<HeroDBEntity>();
            // The Contains checks below keep one entry per monster, so each monster's attack list
            // is loaded only once even if it appears in several waves.
            List<MonsterExcelEntity> monsterList = new List<MonsterExcelEntity>();

            if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.NormalFight || BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.GuildDungeon) {
                heroList = BattleContorller.Instance.normalFightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData, true);
                foreach (StageWaveExcelEntity stageWave in BattleContorller.Instance.normalFightData.stageData.stageWaveList) {
                    foreach (StageWaveEntry stageWaveEntry in stageWave.stageWaveData) {
                        MonsterExcelEntity monster = MonsterExcelManager.Instance.GetDataByID(stageWaveEntry.id);
                        if (!monsterList.Contains(monster))
                            monsterList.Add(monster);
                    }
                }

                // The raid boss wave is added only when a raid boss is set, and it uses the same
                // duplicate check.
                if (BattleContorller.Instance.normalFightData.raidBoss != null) {
                    StageWaveExcelEntity stageWave = BattleContorller.Instance.normalFightData.raidBoss.getBossWaveExcelData();
                    foreach (StageWaveEntry stageWaveEntry in stageWave.stageWaveData) {
                        MonsterExcelEntity monster = MonsterExcelManager.Instance.GetDataByID(stageWaveEntry.id);
                        if (!monsterList.Contains(monster))
                            monsterList.Add(monster);
                    }
                }
            } else if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.FarQuest) {
                heroList = BattleContorller.Instance.farQuestFightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData, true);
                foreach (FarQuestWaveExcelEntity stageWave in BattleContorller.Instance.farQuestFightData.enemyData.stageExcelEntity.waveExcelEntityList) {
                    foreach (StageWaveEntry stageWaveEntry in stageWave.stageWaveData) {
                        MonsterExcelEntity monster = MonsterExcelManager.Instance.GetDataByID(stageWaveEntry.id);
                        if (!monsterList.Contains(monster))
                            monsterList.Add(monster);
                    }
                }
            }

            // Loads monster attack effects first, then hero skills; the hero step sets skillDone
            // when it ends.
            StartCoroutine(handleLoadingMonsterSkill(monsterList, heroList));
        } else if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.PVP) {
            //Load hero skill
            List<HeroDBEntity> allyHeroes = BattleContorller.Instance.arenaFightData.playerHeroTeam.getHeroList(DataManager.Instance.GetPlayerData, true);
            // The enemy heroes are the keys of the defending team's dictionary.
            List<HeroDBEntity> enemyHeroes = BattleContorller.Instance.arenaFightData.enemyData.arenaDefendTeam.Keys.ToList();
            StartCoroutine(handlePvPLoading(allyHeroes, enemyHeroes));
        } else if (BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.SummitPVP) {
			StartCoroutine(handleSummitPvPLoading());
		}

        StartCoroutine(handleSceneLoading());
	}

	/// <summary>
	/// Coop version of the NormalFight branch of init, using coopFightData's hero list directly. A
	/// caller that yields on it resumes only after handleSceneLoading has finished.
	/// </summary>
	public IEnumerator initForCoop() {
		List<HeroDBEntity> heroList = new List<HeroDBEntity>();
		List<MonsterExcelEntity> monsterList = new List<MonsterExcelEntity>();

		heroList = BattleContorller.Instance.coopFightData.heroList;
		foreach (StageWaveExcelEntity stageWave in BattleContorller.Instance.coopFightData.stageData.stageWaveList) {
			foreach (StageWaveEntry stageWaveEntry in stageWave.stageWaveData) {
				MonsterExcelEntity monster = MonsterExcelManager.Instance.GetDataByID(stageWaveEntry.id);
				if (!monsterList.Contains(monster))
					monsterList.Add(monster);
			}
		}

		// Not yielded, so it runs alongside handleSceneLoading, which waits for the skillDone flag
		// this chain sets at its end.
		StartCoroutine(handleLoadingMonsterSkill(monsterList, heroList));

		yield return StartCoroutine(handleSceneLoading());
	}

	/// <summary>
	/// Waits one frame before each attack and adds 0.01 to the loading counter after it; for
	/// example, 3 monsters with 4 attacks each take at least 12 frames and add 0.12.
	/// </summary>
	public IEnumerator handleLoadingMonsterSkill(List<MonsterExcelEntity> monsterList, List<HeroDBEntity> heroList) {
		foreach (MonsterExcelEntity monster in monsterList) {
			foreach (MonsterAttack attack in monster.monsterAttackList) {
				yield return 0;
				AddAttackEffect(attack.prefabName);
                if (SceneLoadingSystem.Instance != null)
                {
                    SceneLoadingSystem.Instance.addOuterCounter(0.01f);
                }
			}
		}

		// Hero skills are loaded only after every monster attack effect, and skillDone is set at
		// the end of that step.
		yield return StartCoroutine(handleLoadingHeroSkill(heroList));
	}

	public IEnumerator handleLoadingHeroSkill(List<HeroDBEntity> heroList) {
		foreach (HeroDBEntity hero in heroList) {
			// Heroes are loaded one after another, each finishing before the progress counter
			// moves.
			yield return StartCoroutine(addAllSkillsOfHero(hero));

            if (SceneLoadingSystem.Instance != null)
            {
                SceneLoadingSystem.Instance.addOuterCounter(0.01f);
            }
		}

		skillDone = true;
	}

	public IEnumerator handleSummitPvPLoading() {
		// Player teams are loaded first, then enemy teams, one hero at a time, with 0.01 added to
		// the counter per hero.
		foreach (ListOfHeroDBEntity heroList in BattleContorller.Instance.summitPvpFightData.playerHeroes) {
			foreach (HeroDBEntity hero in heroList.heroes) {
				yield return StartCoroutine(addAllSkillsOfHero(hero));

				if (SceneLoadingSystem.Instance != null) {
					SceneLoadingSystem.Instance.addOuterCounter(0.01f);
				}
			}
		}

		foreach (ListOfHeroDBEntity heroList in BattleContorller.Instance.summitPvpFightData.enemyHeroes) {
			foreach (HeroDBEntity hero in heroList.heroes) {
				yield return StartCoroutine(addAllSkillsOfHero(hero));

				if (SceneLoadingSystem.Instance != null) {
					SceneLoadingSystem.Instance.addOuterCounter(0.01f);
				}
			}
		}

		skillDone = true;
	}

	public IEnumerator handlePvPLoading(List<HeroDBEntity> allyHeroes, List<HeroDBEntity> enemyHeroes) {
		// Allies are loaded before enemies, and skillDone is set only after both lists are done.
		foreach (HeroDBEntity hero in allyHeroes) {
			yield return StartCoroutine(addAllSkillsOfHero(hero));

            if (SceneLoadingSystem.Instance != null)
            {
                SceneLoadingSystem.Instance.addOuterCounter(0.01f);
            }
		}

		foreach (HeroDBEntity hero in enemyHeroes) {
			yield return StartCoroutine(addAllSkillsOfHero(hero));

            if (SceneLoadingSystem.Instance != null)
            {
                SceneLoadingSystem.Instance.addOuterCounter(0.01f);
            }
		}

		skillDone = true;
	}

    public IEnumerator handleSceneLoading() {
        // Checks once per frame until one of the loading paths sets skillDone.
        while (!skillDone) {
            yield return null;
        }

        if (SceneLoadingSystem.Instance != null) {
            // Adds 0.01 to the counter each frame until the bar's fillAmount reaches 1, so a bar
            // that is already full skips this step.
            while (SceneLoadingSystem.Instance.imgProgressBar.fillAmount < 1) {
                if (SceneLoadingSystem.Instance != null)
                {
                    SceneLoadingSystem.Instance.addOuterCounter(0.01f);
                }
                yield return null;
            }
			if (SceneLoadingSystem.Instance != null && SceneLoadingSystem.Instance.gameObject != null) {
                // Waits two frames before the handshake and teardown.
                yield return 0;
                yield return 0;

				// In a connected coop fight, the local player sets custom property "p" to true,
				// then every player in the room is checked every 0.1 seconds. The loop ends only
				// once all of them have "p" set to true.
				if(BattleContorller.Instance.m_gameMode == BattleContorller.GameMode.CoopFight
				   && PhotonNetwork.connected) {
					PhotonPlayer me = PhotonNetwork.player;
					ExitGames.Client.Photon.Hashtable properties = new ExitGames.Client.Photon.Hashtable();
					properties.Add("p", true);
					me.SetCustomProperties(properties);
					
					while (true) {
						PhotonPlayer[] allPlayers = PhotonNetwork.playerList;
						
						bool hasAllReady = true;
						foreach(PhotonPlayer p in allPlayers) {
							if( !p.CustomProperties.ContainsKey("p") ||
							   !(bool)p.CustomProperties["p"]) {
								hasAllReady = false;
							}
						}
						if(hasAllReady) break;
						
						yield return new WaitForSeconds(0.1f);
					}
				}

                // The loading screen is removed before the battle is unpaused and the story camera
                // and canvases are shown.
                SceneLoadingSystem.Instance.destroySceneLoadingObject();

				BattleContorller.Instance.pause(false);

				BattleContorller.Instance.outerPlayerStory();
        		BattleContorller.Instance.uiMainCamera.gameObject.SetActive(true);
				BattleContorller.Instance.storyCanvasGroup.alpha = 1;
        		BattleContorller.Instance.uiCanvasGroup.alpha = 1;
            }
            yield return 0;
        } else {
            // With no loading screen, the battle is simply unpaused once skills are done.
            BattleContorller.Instance.pause(false);
        }
    }

    /// <summary>
    /// Passive skills are skipped. For each active skill, the "00_" prefab is loaded from the
    /// bundle named after the skill function name and stored once per name, and the hero's attack
    /// prefabs are added again. A hero with only passive skills gets no attack effects loaded here,
    /// and the method waits one frame per active skill.
    /// </summary>
    public IEnumerator addAllSkillsOfHero(HeroDBEntity hero) {
        foreach (HeroSkillDBEntity skill in hero.getAllSkills(DataManager.Instance.GetPlayerData)) {
            if (skill.excelData.isPassive) // 패시브 제외
                continue;

            string abName = skill.excelData.skillFunctionName + ".unity3d";
            string skillName = skill.excelData.skillFunctionName;
			string prefabName = "00_" + skillName.ToString();

			GameObject fullSkillObj = DorvimexAssetBundleReader.LoadAsset<GameObject>(prefabName, "Assets/Media/Ingame/OSkill/" + skillName + "/{0}.prefab", abName);

            if (fullSkillObj != null) {
                FullOSkill fullSkill = fullSkillObj.GetComponent<FullOSkill>();
                if (fullSkill != null) {
                    if (!skillTable.ContainsKey(skillName))
                        skillTable.Add(skillName, fullSkill);
                }
            }

            // Repeating this for every active skill adds no duplicates, because AddAttackEffect
            // checks the key, but the prefab is looked up again each time.
            foreach (string atkPrefab in hero.heroExcelEntity.attackPrefabs) {
                AddAttackEffect(atkPrefab);
            }

            yield return null;
        }
    }

    public void AddAttackEffect(List<string> suitList) {
        foreach (string suit in suitList)
            AddAttackEffect(suit);
    }

    /// <summary>
    /// Search order is the preloaded prefab, then the NormalAttack bundle, then the OSkill bundle,
    /// and the entry is keyed by the bare name. Returns true whenever a GameObject is found, even
    /// if it has no FullOSkill or the key already exists, and false only when nothing is found.
    /// </summary>
    public bool AddAttackEffect(string suit) {
        string prefabName = "00_" + suit.ToString();
        string abName = suit.ToString();

		GameObject fullSkillObj = GameplayPrefabHandler.Instance.GetPreloadPrefab(abName);

		if (fullSkillObj == null)
			fullSkillObj = DorvimexAssetBundleReader.LoadAsset<GameObject>(prefabName, "Assets/Media/Ingame/NormalAttack/" + abName + "/{0}.prefab", abName + ".unity3d");

		if (fullSkillObj != null) {
            FullOSkill fullSkill = fullSkillObj.GetComponent<FullOSkill>();
			if (fullSkill != null && !skillTable.ContainsKey(abName))
                skillTable.Add(abName, fullSkill);
            return true;
        }

		fullSkillObj = DorvimexAssetBundleReader.LoadAsset<GameObject>(prefabName, "Assets/Media/Ingame/OSkill/" + abName + "/{0}.prefab", abName + ".unity3d");
        if (fullSkillObj != null) {
            FullOSkill fullSkill = fullSkillObj.GetComponent<FullOSkill>();
			if (fullSkill != null && !skillTable.ContainsKey(abName))
                skillTable.Add(abName, fullSkill);
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns null when the skill's function name was never loaded into skillTable.
    /// realNormalAttack below does the same lookup.
    /// </summary>
    public OSkillBase realCastSkill(BattleUnitController caster, OSkillInput skillInput) {
        if (skillTable.ContainsKey(skillInput.skillEntity.excelData.skillFunctionName))
            return skillTable[skillInput.skillEntity.excelData.skillFunctionName].castSkill(caster, skillInput);
        return null;
    }

    public FullOSkill GetSkillBase(string skillFunctionName) {
        if (skillTable.ContainsKey(skillFunctionName))
            return skillTable[skillFunctionName];
        return null;
    }

    public OSkillBase realNormalAttack(BattleUnitController caster, OSkillInput skillInput) {
        if (skillTable.ContainsKey(skillInput.skillEntity.excelData.skillFunctionName))
            return skillTable[skillInput.skillEntity.excelData.skillFunctionName].castSkill(caster, skillInput);
        return null;
    }

    /// <summary>
    /// The name is checked against skillTable before it is replaced with skillNameEnum, so only the
    /// original name has to be loaded. After that, facing direction and trigger settings are copied
    /// onto the input and the cast goes to the caster.
    /// </summary>
    public void startCastSkill(BattleUnitController caster, OSkillInput skillInput)
    {
        if (skillTable.ContainsKey(skillInput.skillEntity.excelData.skillFunctionName)) {
            skillInput.skillEntity.excelData.skillFunctionName = skillNameEnum.ToString();
            skillInput.isCastingRight = caster.IsFacingRight;
            skillInput.triggerType = skillTriggerType;
            skillInput.triggerGems = triggerGems;

            caster.PublicCastSkill(skillInput);
        }
        else
        {
            return;
        }
    }

    /// <summary>
    /// Reparents the transform under fxContainer and ignores null.
    /// </summary>
    public void setAsParent(Transform trans) {
        if (trans != null)
            trans.SetParent(fxContainer);
    }

    /// <summary>
    /// Uses a preloaded prefab when GameplayPrefabHandler exists and has one; otherwise loads from
    /// the OSkill_Common bundle.
    /// </summary>
    public T getCommonEffectPrefab<T>(string name) where T : OSkillBase {
        if (GameplayPrefabHandler.Instance != null) {
            GameObject preloadObj = GameplayPrefabHandler.Instance.GetPreloadPrefab(name);
            if (preloadObj != null)
                return preloadObj.GetComponent<T>();
        }

		GameObject obj = DorvimexAssetBundleReader.LoadAsset<GameObject>(name, "Assets/Media/Ingame/OSkill_Common/{0}.prefab", "OSkill_Common.unity3d");
		return obj.GetComponent<T>();
    }

    public T getCommonBuffEffectPrefab<T>(string name) where T : OSkillBase {
		if (GameplayPrefabHandler.Instance != null) {
			GameObject preloadObj = GameplayPrefabHandler.Instance.GetPreloadPrefab(name);
			if (preloadObj != null)
				return preloadObj.GetComponent<T>();
		}

		GameObject obj = DorvimexAssetBundleReader.LoadAsset<GameObject>(name, "Assets/Media/Ingame/OSkill_Common/{0}.prefab", "OSkill_Common.unity3d");
        // Returns null when the bundle has no such prefab.
        if (obj == null)
            return null;
        return obj.GetComponent<T>();
    }

    /// <summary>
    /// Has no OSkillBase constraint, so any component type can be fetched from the
    /// OSkill_HeadEffect bundle.
    /// </summary>
    public T getCommonHeadEffectPrefab<T>(string name) {
		if (GameplayPrefabHandler.Instance != null) {
			GameObject preloadObj = GameplayPrefabHandler.Instance.GetPreloadPrefab(name);
			if (preloadObj != null)
				return preloadObj.GetComponent<T>();
		}

		GameObject obj = DorvimexAssetBundleReader.LoadAsset<GameObject>(name, "Assets/Media/Ingame/OSkill_HeadEffect/{0}.prefab", "OSkill_HeadEffect.unity3d");
        return obj.GetComponent<T>();
    }
}

/// <summary>
/// Bundles a caster with its skill data and input; attackerLevel reads through caster, so caster
/// must be set before that property is used.
/// </summary>
public class OFullAttackData {
    public BattleUnitController caster = null;
    public OSkillFullData skillAttack = new OSkillFullData();
    public OSkillInput skillInput = new OSkillInput();

    public int attackerLevel { get { return caster.Unit.Data.unitLevel; } }

    public bool isFeverCast { get { return skillInput.isFeverCast; } }
}

/// <summary>
/// Serialized buff template. applyChance and applyTime read each value's realValue, and
/// recieveRealSkillData passes both values and the skill input to HandleOSkillValue.handleValue.
/// </summary>
[Serializable]
public class OSkillApplyBuffData {
    public BuffCategory buffCategory;
    public string buffName = string.Empty;
    [SerializeField] protected OSkillValue m_applyChance = new OSkillValue();
    [SerializeField] protected OSkillValue m_applyTime = new OSkillValue();
    public List<ValueBuffEffect> valueEffects = new List<ValueBuffEffect>();
    public List<BooleanBuffEffect> booleanEffects = new List<BooleanBuffEffect>();
    public List<DamageBuffEffect> damageEffects = new List<DamageBuffEffect>();
    public List<PrefabBuffEffect> prefabEffects = new List<PrefabBuffEffect>();
    public List<HeadRotationEffect> headEffects = new List<HeadRotationEffect>();
    public List<SpecialBuffEffectData> specialEffects = new List<SpecialBuffEffectData>();
    public List<GemBuffEffect> gemEffects = new List<GemBuffEffect>();

    public float applyChance {
        get {
            return m_applyChance.realValue;
        }
    }

    public float applyTime {
        get {
            return m_applyTime.realValue;
        }
    }

    public void recieveRealSkillData(OSkillInput skillInput) 
    {
        HandleOSkillValue.handleValue(m_applyChance, skillInput);
        HandleOSkillValue.handleValue(m_applyTime, skillInput);
    }

    /// <summary>
    /// Builds a new BuffBase on each call. Each template effect is cloned, parented to that buff
    /// and given the skill input, in the order value, boolean, damage, prefab, head, special, gem.
    /// </summary>
    public BuffBase getBuff(OFullAttackData atkData) {
        BuffBase frozenBuff = new BuffBase(atkData.caster, atkData.skillInput);
        frozenBuff.buffCategory = this.buffCategory;
		frozenBuff.buffName = this.buffName;
        frozenBuff.time = this.applyTime;

        foreach (ValueBuffEffect data in valueEffects) {
            ValueBuffEffect newData = (ValueBuffEffect)data.clone();
            newData.setParent((BuffBase)frozenBuff);
            newData.recieveRealSkillData(atkData.skillInput);
            frozenBuff.buffEffectList.Add(newData);
        }
        
        foreach (BooleanBuffEffect data in booleanEffects) {
            BooleanBuffEffect newData = (BooleanBuffEffect)data.clone();
            newData.setParent((BuffBase)frozenBuff);
            newData.recieveRealSkillData(atkData.skillInput);
            frozenBuff.buffEffectList.Add(newData);
        }
        
        foreach (DamageBuffEffect data in damageEffects) {
            DamageBuffEffect newData = (DamageBuffEffect)data.clone();
            newData.setParent((BuffBase)frozenBuff);
            newData.recieveRealSkillData(atkData.skillInput);
            frozenBuff.buffEffectList.Add(newData);
        }
        
        foreach (PrefabBuffEffect data in prefabEffects) {
            PrefabBuffEffect newData = (PrefabBuffEffect)data.clone();
            newData.setParent((BuffBase)frozenBuff);
            newData.recieveRealSkillData(atkData.skillInput);
            frozenBuff.buffEffectList.Add(newData);
        }
        
        foreach (HeadRotationEffect data in headEffects) {
            HeadRotationEffect newData = (HeadRotationEffect)data.clone();
            newData.setParent((BuffBase)frozenBuff);
            newData.recieveRealSkillData(atkData.skillInput);
            frozenBuff.buffEffectList.Add(newData);
        }

        foreach (SpecialBuffEffectData data in specialEffects) {
            // The enum name is used as a class name. The class is accepted only if its direct base
            // class is SpecialBuffBase, and it is built with the buff and paramList; unknown names
            // are skipped.
            Type type = Type.GetType(data.buffType.ToString());
            if (type != null && type.BaseType == typeof (SpecialBuffBase)) {
                SpecialBuffBase buff = (SpecialBuffBase)Activator.CreateInstance(type, new object[] { frozenBuff, data.paramList });
                if (buff != null) {
                    buff.recieveRealSkillData(atkData.skillInput);
                    frozenBuff.buffEffectList.Add(buff);
                }
            }
        }

        foreach (GemBuffEffect data in gemEffects) {
            // A value named X resolves to class GemBuff_X. Any class assignable to GemBuffEffect
            // is accepted, it is built with only the buff, and the template's buffParam is copied
            // into a new list.
            Type type = Type.GetType("GemBuff_" + data.buffType.ToString());
            if (type != null && typeof (GemBuffEffect).IsAssignableFrom(type)) {
                GemBuffEffect newData = (GemBuffEffect)Activator.CreateInstance(type, new object[] { frozenBuff });
                if (newData != null) {
                    newData.buffParam = new List<string>(data.buffParam);

                    newData.recieveRealSkillData(atkData.skillInput);
                    frozenBuff.buffEffectList.Add(newData);
                }
            }
        }

        return frozenBuff;
    }
}

/// <summary>
/// paramList is passed as-is to the special buff's constructor.
/// </summary>
[Serializable]
public class SpecialBuffEffectData {
    public SpecialBuffEnum buffType;
    public List<float> paramList = new List<float>();
}

/// <summary>
/// Lifetime bounds that default to 0 and 20; nothing here checks that min is below max.
/// </summary>
[Serializable]
public class OSkillBaseData {
    public float minLifeTime = 0;
    public float maxLifeTime = 20;
}

/// <summary>
/// Control points of a cubic Bezier curve, set once through the constructor.
/// </summary>
public class OSkillBezierData {
    public Vector3 p0;
    public Vector3 p1;
    public Vector3 p2;
    public Vector3 p3;

    public OSkillBezierData(Vector3 v0, Vector3 v1, Vector3 v2, Vector3 v3) {
        this.p0 = v0;
        this.p1 = v1;
        this.p2 = v2;
        this.p3 = v3;
    }

    /// <summary>
    /// Weights the four points by (1-t)^3, 3(1-t)^2 t, 3(1-t) t^2 and t^3. t = 0 gives p0, t = 1
    /// gives p3, and t = 0.5 gives 0.125 p0 + 0.375 p1 + 0.375 p2 + 0.125 p3. t is not clamped, so
    /// values outside 0 to 1 extrapolate beyond the curve.
    /// </summary>
    public Vector3 GetPointAtTime(float t) {
        float tp = 1 - t;
        float t2 = t * t;
        float tp2 = tp * tp;
        float tp3 = tp2 * tp;
        float t3 = t2 * t;

        Vector3 pos = (tp3 * p0) + (3 * tp2 * t * p1) + (3 * tp * t2 * p2) + (t3 * p3);
        return pos;
    }
}

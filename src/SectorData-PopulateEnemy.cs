/*
 * Creates and places the sector's enemies and helicopters after Populate has built the terrain.
 * initEnemySystem must run first, because AddEnemies reads enemySystem.enemyTypes, which it fills
 * from the children of prefabSet. AddEnemies spawns each type's count, takes stats from the
 * system, from TerrainManager or from the type, and applies difficulty bonuses. It places each
 * enemy on an unused loot point, a spawn point or a random position kept away from Populate's
 * returned bounds and earlier enemies of the same type. AddHelicopters instantiates the configured
 * helicopters and, outside survival, configures their hunting controllers.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Linq;
 
public partial class SectorData : MonoBehaviour 
{
    /// <summary>
    /// Set for each spawned enemy from the Easy or Hard difficulty entry. In any other difficulty
    /// they keep their last value, which is 0 until Easy or Hard has set them on this instance.
    /// </summary>
    float enemyHealthBonus;
    float enemyDamageBonus;
    float enemyPrecisionBonus;
    float enemyRotationDampingBonus;
    
    /// <summary>
    /// Each direct child of prefabSet becomes one EnemyType with all other fields at their declared
    /// defaults. Without a prefabSet, the list is empty; without an enemySystem, nothing changes.
    /// </summary>
    public void initEnemySystem()
    {
        if (enemySystem != null)
        {
            if (enemySystem.prefabSet != null)
            {
                enemySystem.enemyTypes = new List<EnemyType>();
                foreach (Transform prefab in enemySystem.prefabSet.transform)
                {

                    EnemyType enemytype = new EnemyType();

                    enemytype.obj = prefab.gameObject;

                    enemySystem.enemyTypes.Add(enemytype);

                }
            }
            else
            {
                enemySystem.enemyTypes = new List<EnemyType>();
            }
        }
            
    }

    public List<GameObject> AddEnemies(GameObject root, List<Bounds> usedPos, TerrainManager.GameMode gameMode)
    {
        // Random fallback positions use a fixed 100 by 100 local area, independent of the sector
        // size passed to Populate.
        float width = 100.0f;
        float height = 100.0f;

        // A working copy: each spawn point serves one enemy and is then removed, across all types.
        List<SpawnPoint> spawnPointList = new List<SpawnPoint>(root.GetComponentsInChildren<SpawnPoint>());

        List<GameObject> enemiesObject = new List<GameObject>();

        List<LootObject> lootObjects = new List<LootObject>(root.GetComponentsInChildren<LootObject>());
        // Loot points already taken by Populate are excluded. The remaining pool is local, so
        // removing a point here only keeps two enemies off it.
        lootObjects.RemoveAll(x => x.isUsed == true);

        // Both prefabSet and enemyTypes must be set; initEnemySystem provides the second.
        if (enemySystem != null && enemySystem.prefabSet != null)
        {
            for (int i = 0; i < enemySystem.enemyTypes.Count; i++)
            {
                EnemyType ei = enemySystem.enemyTypes[i];
			
                if (ei.obj != null)
                {
                    //Prevents the creation of all enemies based on a minDist comparison
                    float minDist2 = ei.minDist * ei.minDist;
	
                    // Holds only this type's random fallback positions, so minDist spaces enemies
                    // of one type and never separates different types.
                    List<Vector3> used = new List<Vector3>();
                    Vector3 pos = Vector3.zero;
	
                    //Difficulty adds enemies in survival
                    int n = ei.number;
                    if (gameMode == TerrainManager.GameMode.Survival)
                    {
                        if (GameSettings.instance.gameDifficulty == GameSettings.GameDifficulty.Easy)
                        {
                            n += GameSettings.instance.Difficulties[0].SurvivalEnemiesNumber;
                        }
                        else if (GameSettings.instance.gameDifficulty == GameSettings.GameDifficulty.Hard)
                        {
                            n += GameSettings.instance.Difficulties[1].SurvivalEnemiesNumber;
                        }
                    }

                    for (int j = 0; j < n; j++)
                    {					
                        GameObject item = (GameObject) Instantiate(ei.obj);
                        // Assumes every enemy prefab has an EnemyController in its hierarchy.
                        EnemyController ec = item.GetComponentInChildren<EnemyController>();
	
                        //Deal with difficulty 
                        float spawnProba = 0;
                        if (GameSettings.instance.gameDifficulty == GameSettings.GameDifficulty.Easy)
                        {
                            enemyHealthBonus = GameSettings.instance.Difficulties[0].enemyHealth;
                            enemyDamageBonus = GameSettings.instance.Difficulties[0].enemyDamage;
                            enemyPrecisionBonus = GameSettings.instance.Difficulties[0].enemyPrecision;
                            enemyRotationDampingBonus = GameSettings.instance.Difficulties[0].enemyRotationDamping;
                        }
                        else if (GameSettings.instance.gameDifficulty == GameSettings.GameDifficulty.Hard)
                        {
                            enemyHealthBonus = GameSettings.instance.Difficulties[1].enemyHealth;
                            enemyDamageBonus = GameSettings.instance.Difficulties[1].enemyDamage;
                            enemyPrecisionBonus = GameSettings.instance.Difficulties[1].enemyPrecision;
                            enemyRotationDampingBonus = GameSettings.instance.Difficulties[1].enemyRotationDamping;
                        }
                        
                        //Get enemy parameters
                        //We can define a common setup or define specific condition per individual
                        if (enemySystem.Overide && ei.Override == false)
                        {
                            ec.health = enemySystem.health;
                            ec.speed = enemySystem.speed;
                            ec.sightRange = enemySystem.sightRange;
                            ec.reactionRange = enemySystem.reactionRange;
                            ec.stabRange = enemySystem.stabRange;
                            ec.damage = enemySystem.damage;
                            ec.precision = enemySystem.precision;
                            ec.followDamping = enemySystem.followDamping;
                            ec.aware = enemySystem.aware;
                            ec.resetOffset = enemySystem.resetOffset;
                            spawnProba = enemySystem.indoorSpawnProbability;
                        }
						else if(TerrainManager.instance.OverrideEnemyParams && !ei.Override)
						{
							ec.health = TerrainManager.instance.health;
							ec.speed = TerrainManager.instance.speed;
							ec.sightRange = TerrainManager.instance.sightRange;
							ec.reactionRange = TerrainManager.instance.reactionRange;
							ec.stabRange = TerrainManager.instance.stabRange;
							ec.damage = TerrainManager.instance.damage;
							ec.precision = TerrainManager.instance.precision;
							ec.followDamping = TerrainManager.instance.followDamping;
							ec.aware = TerrainManager.instance.aware;
							ec.resetOffset = TerrainManager.instance.resetOffset;
							spawnProba = TerrainManager.instance.indoorSpawnProbability;
						}
                        else
                        {
                            ec.health = ei.health;
                            ec.speed = ei.speed;
                            ec.sightRange = ei.sightRange;
                            ec.reactionRange = ei.reactionRange;
                            ec.stabRange = ei.stabRange;
                            ec.damage = ei.damage;
                            ec.precision = ei.precision;
                            ec.followDamping = ei.followDamping;
                            ec.aware = ei.aware;
                            ec.resetOffset = ei.resetOffset;
                            spawnProba = ei.indoorSpawnProbability;
                        }
		
                        //Apply difficulty here
                        ec.health += enemyHealthBonus;
                        ec.precision += enemyPrecisionBonus * 0.2f;
                        ec.damage += enemyDamageBonus;
                        ec.followDamping += enemyRotationDampingBonus * 0.1f;
	
                        if (gameMode == TerrainManager.GameMode.Survival)
                        {
                            //The aim in survival is to have enemies be as much aware as possible and are more difficult to dodge
                            //We just try to be as much fun as possible without having artificial AI interactions
                            ec.sightRange = 300;
                        }

                        if (GameSettings.instance)
                        {
                            ec.AutoStab = GameSettings.instance.AutoStab;
                        }
			
                        //Force parent
                        item.transform.parent = root.transform;
	
                        //and Force shader because animation have the shittiest shader ever
                        item.GetComponentInChildren<SkinnedMeshRenderer>().renderer.sharedMaterial
                            .shader = Shader.Find("Mobile/Diffuse");

                        enemiesObject.Add(item);
                        // Loot points are taken with the chance chosen above. The world-space
                        // offset from root is used as the local position, which ignores root's
                        // rotation and scale.
                        LootObject lootObject = lootObjects.Count > 0 ? lootObjects[UnityEngine.Random.Range(0, lootObjects.Count)] : null;

                        if (UnityEngine.Random.Range(0.0f, 1.0f) < spawnProba && lootObject)
                        {
                            item.transform.localPosition = lootObject.transform.position - root.transform.position;
                            lootObjects.Remove(lootObject);
                        }

                        else if (spawnPointList.Count > 0)
                        {
                            int index = UnityEngine.Random.Range(0, spawnPointList.Count);
                            // Spawn points give a world position directly.
                            item.transform.position = spawnPointList[index].transform.position;
                            spawnPointList.RemoveAt(index);
                        }
                        else
                        {
                            int check = 0;
                            bool next = false;
                            do
                            {
                                if (gameMode == TerrainManager.GameMode.Survival)
                                {
                                    // Survival keeps random x in the middle half of the area, 25
                                    // to 75.
                                    pos.x = UnityEngine.Random.Range(0.25f * width, 0.75f * width);
                                }
                                else
                                {
                                    pos.x = UnityEngine.Random.Range(0, width);
                                }
				
                                pos.z = UnityEngine.Random.Range(0, height);

                                next = false;
                                int k = 0;

                                //Check against global min dist (local min dist is defined through unique point iterations)
                                if (ei.minDist > globalMinDist)
                                {
                                    while (!next && k < used.Count)
                                    {
                                        float distance = (pos - used[k]).sqrMagnitude;
                                        next = distance < minDist2;
                                        k++;
                                    }
                                }

				
                                if (usedPos != null)
                                {
                                    k = 0;
                                    while (!next && k < usedPos.Count)
                                    {
                                        // Rejects points inside bounds from Populate; pos.y is 0,
                                        // so only bounds spanning y = 0 can reject.
                                        next = usedPos[k].Contains(pos);
                                        k++;
                                    }
                                }

                                //safety check in case the terrain size is too small or number of enemy is too big					
                                if ((++check) > 10)
                                {
                                    next = false;
                                    DebugConsole.Log("warning: " + this.name + ", Element " + i + " long loop stopped, consider reducing Number or Min Dist parameter", null);
                                }
                            } while (next);
		
                            item.transform.localPosition = pos;
                            used.Add(pos);
                        }
                    }
                }
            }
        }

        return enemiesObject;
    }

    public int AddHelicopters(GameObject root, TerrainManager.GameMode gameMode)
    {
        int i = 0;
        // Convenience overload that discards the survival enemy count.
        return AddHelicopters(root, gameMode, ref i);
    }

    /// <summary>
    /// Returns how many entries have a prefab. In survival, numEnemy grows by one for each copy
    /// with a Helicopter_Controller_Survival_WithEnemy, and the copy is left where instantiation
    /// put it. Elsewhere, the copy starts 200 units above root and its
    /// Helicopter_Controller_Hunting, assumed present, receives the entry's settings. Neither
    /// branch parents the copy to root.
    /// </summary>
    public int AddHelicopters(GameObject root, TerrainManager.GameMode gameMode, ref int numEnemy)
    {
        int number = 0;
        if (helicopterSystem != null)
        {
            foreach (Helicopter H in helicopterSystem.helicopters)
            {
                if (H.obj != null)
                {
                    number++;
		
                    //If we manage to place the helicopter inside the terrain, without static obstacle, and inside battle ground
                    //We make sure we do not conflict with anything with this initial bump
                    GameObject helicoCopy = (GameObject) Instantiate(H.obj);
                    if(gameMode == TerrainManager.GameMode.Survival)
                    {
                        if(helicoCopy.GetComponent<Helicopter_Controller_Survival_WithEnemy>() != null)
                        {
                            numEnemy++;
                        }
                    }
                    else
                    {
                        helicoCopy.transform.position = root.transform.position + new Vector3(0, 200, 0);
                        Helicopter_Controller_Hunting hctrl = helicoCopy.GetComponent<Helicopter_Controller_Hunting>();
                        hctrl.spawnDelay = H.spawnDelay;
                        hctrl.mode = H.mode;
                        hctrl.speed = H.speed;
                        hctrl.shootingTime = H.shootingTime;
                        hctrl.enemyPrecision = H.enemyPrecision;
                        hctrl.enemyDamage = H.enemyDamage;
                        hctrl.enemyFollowDamping = H.enemyFollowDamping;
                    }
                }
            }
        }
        return number;
    }
}

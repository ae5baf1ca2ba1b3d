/*
 * Drives an automatic archer: while its shooting animation is not playing it picks a living enemy
 * and fires a pooled projectile at it, and while the animation plays it keeps the spawned bow on
 * the attachment point. Start must run first, since it creates the bow and reads the damage range
 * from the weapon definition.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AIArcher : MonoBehaviour
{
	[SerializeField]
	private Transform weaponAttachment;
	[SerializeField]
	private GameObject projectile;
	[SerializeField]
	private GameObject inputPlane;
	[SerializeField]
	private WeaponDef weaponDef;
	[SerializeField]
	private float m_attackSpeed = 1.0f;

	private GameObject weaponObj;
	private bool m_shooting = false;

	private float m_damageMin = 0.0f;
	private float m_damageMax = 0.0f;
	private float m_extraDamage = 0.0f;

	private void Start()
	{		
		weaponObj = (GameObject)GameObject.Instantiate(weaponDef.Prefab);
        weaponObj.transform.position = weaponAttachment.position;
		weaponObj.transform.rotation = weaponAttachment.rotation;
		
		m_damageMin = weaponDef.MinimumDamage;
		m_damageMax = weaponDef.MaximumDamage;

		// Archer and bow share one speed so both draws stay in step.
		animation["Shooting"].speed = m_attackSpeed;
		weaponObj.animation["Bow_Shooting"].speed = m_attackSpeed;
	}
		
	private void Update()
	{
		// The playing animation acts as the reload timer; no target is sought until it ends.
		if (animation.IsPlaying("Shooting"))
		{
			weaponObj.transform.position = weaponAttachment.position;
			weaponObj.transform.rotation = weaponAttachment.rotation;
			return;
		}
		else
		{
			AIEnemy enemy = FindEnemy();
			if (enemy != null)
			{
				shoot(enemy);
			}
		}
	}

    private void shoot(AIEnemy enemy)
    {
		animation.Play("Shooting");
		weaponObj.animation.Play("Bow_Shooting");

		Vector3 shootPos = weaponAttachment.position;

		if (enemy.Bounds2D == null)
			return;

		// The 2D bounds centre is cast as a screen point to find where the enemy sits in the
		// world.
		Vector3 enemyPos = new Vector3(enemy.Bounds2D.Center.x, enemy.Bounds2D.Center.y, 0.0f);

		RaycastHit hit;
		Ray ray = Camera.main.ScreenPointToRay(enemyPos);
		if (Physics.Raycast(ray, out hit, 1000.0f))
		{
			
			Vector3 target = new Vector3();
			target.x = hit.point.x;
			// Height comes from the bow, so the arrow flies level toward the hit point.
			target.y = shootPos.y;
			target.z = hit.point.z;

			Vector3 dist = target - shootPos;
			dist.Normalize();

			Transform arrow = PoolBoss.SpawnInPool(projectile.transform, shootPos, new Quaternion());
			arrow.transform.LookAt(shootPos + dist);

			Projectile arrowProj = arrow.GetComponent<Projectile>();
			if (arrowProj != null)
			{
				arrowProj.Damage = GetDamage();
				arrowProj.OwnerTag = Game.GetInstance().GetPlayer().tag;
			}
		}
    }

	private AIEnemy FindEnemy()
	{
		AIEnemy nearestEnemy = null;
		List<GameObject> enemies = Game.GetInstance().GetEnemies();
		List<AIEnemy> enemiesInRange = new List<AIEnemy>();
		float minDist = float.MaxValue;
		for (int i = 0; i < enemies.Count; i++)
		{
			AIEnemy enemy = enemies[i].GetComponent<AIEnemy>();
			if (enemy.IsDead)
				continue;

			float dist = Mathf.Abs(enemies[i].transform.position.x - Game.GetInstance().GetCastle().transform.position.x);
			if (dist < minDist)
			{
				minDist = dist;
				nearestEnemy = enemy;
			}

			//Save all enemies close to the castle
			if (dist <= 4.0f)
				enemiesInRange.Add(enemy);
		}

		// Second pass: if any living enemy is within 4 units of the castle on x, the one nearest
		// the archer wins; otherwise the first pass's nearest-to-castle enemy stays, or null if
		// none is alive.
		minDist = float.MaxValue;

		for (int i = 0; i < enemiesInRange.Count; i++)
		{
			float dist = Mathf.Abs(enemiesInRange[i].transform.position.x - transform.position.x);
			if (dist < minDist)
			{
				minDist = dist;
				nearestEnemy = enemiesInRange[i];
			}
		}

		return nearestEnemy;
	}

	public void SetExtraDamage(float damage)
	{
		m_extraDamage = damage;
	}

	private float GetDamage()
	{
		// Both ends are included, so a range of 5 to 10 with 2 extra yields 7 to 12.
		float damage = UnityEngine.Random.Range(m_damageMin, m_damageMax);
		damage += m_extraDamage;
		return damage;
	}
}

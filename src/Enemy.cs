/*
 * Shared base for enemies that holds damage and health and applies hits and healing through
 * UpdateHealth. It keeps a short hit timer running after each hit and announces deaths and
 * removals through Messenger. Start records the starting health as the healing cap, so overrides
 * of Start call the base.
 */
using UnityEngine;
using System.Collections;

public abstract class Enemy : Airplane
{
    public float damage;
    public float health;

    /// <summary>
    /// Remaining 0.1-second ticks of the hit timer; each hit adds 2.
    /// </summary>
    protected int blinkCount;
    protected CoroutineBase blinkCoroutine;

    [HideInInspector]
    public float originHealth;

    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Starts the timer coroutine only when idle; later hits extend it, so two quick hits give a
    /// count of 4, about 0.4 seconds.
    /// </summary>
    protected virtual void Blink()
    {
        if (blinkCount == 0)
        {
            blinkCount += 2;
            blinkCoroutine = CoroutineManager.StartCoroutine(BlinkTexture());
        }
        else
        {
            blinkCount += 2;
        }
    }

    protected IEnumerable BlinkTexture()
    {
        while (blinkCount > 0)
        {
            blinkCount--;
            yield return new CoroutineManager.WaitForSeconds(0.1f);
        }
    }

    /// <summary>
    /// Counts a kill and broadcasts EnemyDie with this object.
    /// </summary>
    protected virtual void EnemyDies()
    {
        levelData.scoreData.kills++;
        Messenger.Broadcast("EnemyDie", gameObject);
    }

    protected virtual void EnemyRemoved()
    {
        if (blinkCoroutine != null && blinkCoroutine.isRunning())
        {
            CoroutineManager.DestroyCoroutine(blinkCoroutine);
        }

        Messenger.Broadcast("EnemyRemove", gameObject);
    }

    protected virtual void Start ()
	{
        blinkCount = 0;
        originHealth = health;
	}

    /// <summary>
    /// Ignored once health is 0 or less, so EnemyDies runs only on the hit that brings health to
    /// exactly 0. Damage clamps at 0 (health 5 with modifier -8 gives 0 and a death), healing
    /// clamps at originHealth, and zero changes nothing.
    /// </summary>
    public virtual void UpdateHealth(float healthModifier)
    {
        if (health > 0)
        {
            if (healthModifier < 0) // health reduction
            {
                if (health + healthModifier < 0)
                {
                    health = 0;
                }
                else
                {
                    health += healthModifier;
                }
                Blink();
                if (health == 0)
                {
                    EnemyDies();
                }

            }
            else if (healthModifier > 0) // health gain
            {
                if (health + healthModifier > originHealth)
                {
                    health = originHealth;
                }
                else
                {
                    health += healthModifier;
                }
            }
        }    
    }
}

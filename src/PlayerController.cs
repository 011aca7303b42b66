/*
 * Drives the player each physics step: it reads raw axis input, moves the Rigidbody2D only when a
 * cast finds no collider ahead, and tries each single axis in turn when the full move is blocked.
 * It also feeds direction and speed to the Animator and runs a timed level-up flash that changes
 * speed and grants rewards. Level changes arrive through an event hooked by
 * SetLevelSystemAnimation, and skill unlocks through the PlayerSkills instance created in Start.
 * That PlayerSkills object is what GetPlayerSkills hands to the skill tree screens.
 */
using System.Collections.Generic;
using UnityEngine;

using Assets.Characters.Player;

public class PlayerController : MonoBehaviour
{

    /* ИЗМЕНИТЬ СКОРОСТЬ, В ЗАВИСИМОСТИ ОТ УРОВНЯ */
    public float[] speedUp;

    //for animation
    public Animator animator;


    //for movement
    private Vector2 direction;
    private Rigidbody2D rb;
    private SpriteRenderer spriteRenderer;
    public int PositionAnimation;
    public float AnimationSpeed;
    public ContactFilter2D movementFilter; //To call cast for collide detection
    public List<RaycastHit2D> castCollisions = new List<RaycastHit2D>();
    public float collisionOffset = 0.5f;

    //Material for levelUp
    public Material materialBase;
    public Material materialLevelUp;
    /// <summary>
    /// Elapsed flash time, compared against timeLevelUpMax, which Start sets to one second.
    /// </summary>
    public float timeLevelUp, timeLevelUpMax;
    public bool isLevelUp;
    private int countLevelUp; // смены уровня, ещё не награждённые
    public LevelAnimation levelAnimation;

    private PlayerSkills skills;

    public int GetPositionAnimation()
    {
        return PositionAnimation;
    }

    void Start()
    {
         // Start overwrites any inspector values; index i is the speed used at level i, so only
         // levels 0 to 7 have an entry.
         speedUp = new float[]{ 1.0f, 1.02f, 1.05f, 1.07f, 1.12f, 1.25f, 1.29f, 1.35f };
         rb = GetComponent<Rigidbody2D>();
         rb.freezeRotation = true;
         spriteRenderer = GetComponent<SpriteRenderer>();
         timeLevelUp = 0;
         timeLevelUpMax = 1f;

         skills = new PlayerSkills();
         skills.OnSkillUnlocked += Skills_OnSkillUnlocked;
    }
    /// <summary>
    /// Only the two max-HP skills act here: each raises HealthMax by 50 or 100 and refills Health
    /// to the new maximum. Any other skill type is ignored.
    /// </summary>
    private void Skills_OnSkillUnlocked(object sender, PlayerSkills.OnSkillUnlockedEventArgs e)
    {
        switch (e.skillType)
        {
            case PlayerSkills.SkillType.MaxHP_1:
                PlayerCharacter.HealthMax += 50;
                PlayerCharacter.Health = PlayerCharacter.HealthMax;
                break;
            case PlayerSkills.SkillType.MaxHP_2:
                PlayerCharacter.HealthMax += 100;
                PlayerCharacter.Health = PlayerCharacter.HealthMax;
                break;
        }
    }

    void FixedUpdate()
    {

        // While health is zero or below, the death flags are set again every step, and both
        // movement and the level-up flash are skipped.
        if (PlayerCharacter.Health <= 0)
        {
            animator.SetBool("IsDead", true);
            animator.SetTrigger("Hit");
            return;
        }

        direction.x = Input.GetAxisRaw("Horizontal");
        direction.y = Input.GetAxisRaw("Vertical");


        // Sliding example: moving right and up into a wall on the right fails the diagonal and the
        // pure right move, then succeeds straight up.
        bool suc = TryMove(direction);

        //Sliding
        if (!suc)
            suc = TryMove(new Vector2(direction.x, 0));
        if (!suc)
            suc = TryMove(new Vector2(0, direction.y));

        Animation(suc);

        if(isLevelUp)
        {
            Flash(materialLevelUp);
            // Levels past the end of speedUp keep whatever speed was last set.
            if (levelAnimation.GetLevel() < speedUp.Length)
                PlayerCharacter.Speed = speedUp[levelAnimation.GetLevel()];
            // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so the flash ends
            // after just over one second of physics steps.
            timeLevelUp += Time.deltaTime;
            if (timeLevelUp > timeLevelUpMax)
            {
                isLevelUp = false;
                Flash(materialBase);
                timeLevelUp = 0;
                // Rewards are granted when the flash ends, for every level change since it began.
                PlayerTalants.CountTalant += 3 * countLevelUp;
                PlayerSkills.SkillsCount += countLevelUp;
                countLevelUp = 0;
            }
        }
    }

    public PlayerSkills GetPlayerSkills()
    {
        return skills;
    }

    /// <summary>
    /// Zero input returns false without casting. The cast reaches one step plus collisionOffset:
    /// with Speed 1 and a 0.02 step, it checks 0.52 units ahead but moves only 0.02.
    /// </summary>
    bool TryMove(Vector2 direction)
    {
        if (direction != Vector2.zero)
        {
            //Collide ?
            int count = rb.Cast(direction, movementFilter, castCollisions, PlayerCharacter.Speed * Time.fixedDeltaTime + collisionOffset);
            if (count == 0)
            {
                rb.MovePosition(rb.position + direction.normalized * PlayerCharacter.Speed * Time.fixedDeltaTime);
                return true;
            }
            else
                return false;
        }
        else
            return false;
    }

    void Animation(bool suc)
    {
        AnimationDirection();

        // A diagonal replaces the up or down pose from AnimationDirection with the side pose (0)
        // and flips the sprite by the horizontal sign.
        if (direction.x != 0 && direction.y != 0)
        {
            PositionAnimation = 0;

            spriteRenderer.flipX = direction.x == -1;

            // With raw axes of ±1, a diagonal has sqrMagnitude 2 and a straight move has 1, so
            // both branches give an animation speed equal to Speed.
            AnimationSpeed = (direction.sqrMagnitude - 1) * PlayerCharacter.Speed;
        }
        else
        {
            AnimationSpeed = direction.sqrMagnitude * PlayerCharacter.Speed;
        }

        if (direction.x == 0 && direction.y == 0)
        {
            animator.SetFloat("Speed", 0);
            return;
        }
        else
        {
            animator.SetFloat("X", direction.x);
            animator.SetFloat("Y", direction.y);
            // A blocked move still updates the facing, but it reports speed 0 so the walk cycle
            // stops.
            animator.SetFloat("Speed", suc ? AnimationSpeed : 0);
        }

        animator.SetInteger("WaitМode", PositionAnimation);
    }

    void AnimationDirection()
    {
        // Vertical input wins: up or down sets the pose and returns before the horizontal switch
        // can change flipX.
        switch (direction.y)
        {
            case -1:
                PositionAnimation = 2;
                return;
            case 1:
                PositionAnimation = 1;
                return;
        }

        switch (direction.x)
        {
            case -1:
                PositionAnimation = 0;
                spriteRenderer.flipX = true;
                break;
            case 1:
                PositionAnimation = 0;
                spriteRenderer.flipX = false;
                break;
        }
    }

    public void SetLevelSystemAnimation(LevelAnimation levelAnimation)
    {
        this.levelAnimation = levelAnimation;
        // Each call adds one more handler; calling it twice for the same object makes each level
        // change count twice.
        levelAnimation.OnLevelChanged += LevelSystem_OnLevelChanged;
    }
    private void LevelSystem_OnLevelChanged(object sender, System.EventArgs e)
    {
        // A level change during a running flash does not restart the timer; it only adds to the
        // count paid out when the flash ends.
        isLevelUp = true;
        countLevelUp++;
    }

    private void Flash(Material material)
    {
        spriteRenderer.material = material;
    }

    //Attack
    public void Attack()
    {
        animator.SetTrigger("Attack");
    }


    //Animation attack. Sword
    [SerializeField]
    private SwordAttack swordAttack;
    /// <summary>
    /// Left or right is chosen from the sprite flip that the last movement left behind.
    /// </summary>
    public void SwordAttack()
    {
        if(spriteRenderer.flipX)   
            swordAttack.AttackLeft();
        else
            swordAttack.AttackRight();
    }
    public void SwordAttackUp()
    {
        swordAttack.AttackUp();
    }
    public void SwordAttackDown()
    {
        swordAttack.AttackDown();
    }
    public void EndSwordAttack()
    {
        swordAttack.StopAttack();
    }
}

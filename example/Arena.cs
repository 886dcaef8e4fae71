// The host's scene parts: blocks, platforms, fighters with their computer players, and the prefabs they spawn.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
    /// <summary>
    /// Builds one live block at (x, y) on the block layer with the Block tag: a kinematic body so
    /// gravity never moves it, a solid 4×2 box to stand on and a second 4×2 trigger of the same
    /// size. It reads the static cookieSprite, trampolineSprite and fallingBlockFX, so BuildMatch
    /// sets those before any block is made. adjacentBlocks starts empty and only Row fills it.
    /// </summary>
    static Block MakeBlock(string type, float x, float y)
    {
        GameObject go = Obj(type + " Block", x, y, null, "Block", BlockLayer);
        go.AddComponent<Rigidbody2D>().isKinematic = true;
        Box(go, 4f, 2f, false);
        Box(go, 4f, 2f, true);
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        // The sprite is named after the block type, and both blockSprite and orginalSprite below
        // are given this same sprite object.
        renderer.sprite = new Sprite { name = type };
        Block block = go.AddComponent<Block>();
        block.blockType = type;
        block.blockSprite = block.orginalSprite = renderer.sprite;
        block.cookieSprite = cookieSprite;
        block.trampolineSprite = trampolineSprite;
        block.adjacentBlocks = new List<Block>();
        FallingBlock falling = go.AddComponent<FallingBlock>();
        falling.fallingBlockFX = fallingBlockFX;
        // The falling-block effect is anchored to the block's own transform.
        falling.fallingBlockFXLocation = go.transform;
        return block;
    }

    /// <summary>A row of 4-unit blocks, each the next type, neighbours in adjacentBlocks, an edge marker at each end.</summary>
    static void Row(List<Block> blocks, float y, float fromX, float toX, ref int typeIndex)
    {
        Block previous = null;
        // The step of 4 matches the block width, so blocks touch edge to edge, and the upper bound
        // is inclusive: -18 to 18 gives 10 blocks at -18, -14, …, 18.
        for (float x = fromX; x <= toX; x += 4)
        {
            // typeIndex is shared by ref, so the type cycle carries on across rows instead of
            // restarting at Cake: after a first row of 10 blocks the next row starts at index 10 %
            // 6 = 4, Red Velvet.
            Block block = MakeBlock(BlockTypes[typeIndex++ % BlockTypes.Length], x, y);
            // Only consecutive blocks of the same row are linked, in both directions; Row links no
            // block to another row.
            if (previous != null)
            {
                previous.adjacentBlocks.Add(block);
                block.adjacentBlocks.Add(previous);
            }
            blocks.Add(block);
            previous = block;
        }
        // Each marker is a 1×2 trigger tagged EdgeOfBlock, placed at the outer edge of an end
        // block and 2 above the row: for -18 to 18 it sits at x = -20 and x = 20.
        foreach (float x in new[] { fromX - 2, toX + 2 }) Box(Obj("EdgeOfBlock", x, y + 2, null, "EdgeOfBlock"), 1, 2, true);
    }

    /// <summary>
    /// A solid box of the given full width, 2 tall and centred on x, on the block layer with the
    /// Platform tag; it gets no Block component, so it never enters Blocks.
    /// </summary>
    static void Platform(float x, float y, float width) => Box(Obj("Platform", x, y, null, "Platform", BlockLayer), width, 2, false);

    /// <summary>
    /// index is 0-based but shown 1-based in names, so index 1 gives Player2, P2 Health 1 and so
    /// on. The root carries physics and every fighter behaviour, and each behaviour that reads
    /// input gets the same GetInput. A child trigger on the player layer holds hit detection and
    /// the computer player.
    /// </summary>
    static Player MakeFighter(int index, Vector2 start, GetInput keys, Transform safePoint)
    {
        string n = (index + 1).ToString();
        GameObject root = Obj("Player" + n, start.x, start.y, null, "Player");
        // The fighter falls at five times normal gravity.
        root.AddComponent<Rigidbody2D>().gravityScale = 5f;
        Box<CapsuleCollider2D>(root, 1, 2, false);
        root.AddComponent<SpriteRenderer>();
        root.AddComponent<Animator>();
        // GameLoop later finds this child by the exact name Marker, so renaming it breaks that
        // lookup.
        Obj("Marker", 0, 1.5f, root).AddComponent<SpriteRenderer>();

        // The trigger, not the root, is on PlayerLayer, which is the layer the attack masks below
        // select with 1 << PlayerLayer.
        GameObject trigger = Obj("Trigger", 0, 0, root, "PlayerTrigger", PlayerLayer);
        Box<CapsuleCollider2D>(trigger, 1, 2, true);
        trigger.AddComponent<PlayerTrigger>();
        trigger.AddComponent<PlayerTriggerCheck>().playerMovementGO = root;
        // The computer player sits two levels below the trigger, inside an AI Holder object, and
        // gets the safe point that all fighters share.
        GameObject ai = MakeAI(Obj("AI", 0, 0, Obj("AI Holder", 0, 0, trigger)), safePoint);

        // The ground sensor is a thin 0.8×0.3 trigger one unit below the centre, at the bottom of
        // the 2-tall capsule.
        GameObject ground = Obj("GroundCheck", 0, -1, root);
        ground.AddComponent<GroundCheck>();
        Box(ground, 0.8f, 0.3f, true);
        // The air-attack range is a 2×2 trigger centred 1.5 ahead of the fighter in local x.
        GameObject air = Obj("AirAttackRange", 1.5f, 0, root);
        Box(air, 2, 2, true);
        AirAttackRangeCheck airCheck = air.AddComponent<AirAttackRangeCheck>();
        airCheck.airAttackFX = Fx("AirAttackFX"); airCheck.airAttackPlayerFX = Fx("AirAttackPlayerFX"); airCheck.airAttackPlayerFXPos = root.transform;

        PlayerUI ui = root.AddComponent<PlayerUI>();
        ui.playerHealth = Uis("P" + n + " Health", 5);
        ui.currentUltBar = Ui("P" + n + " Ult Bar");
        ui.crystalUI = Uis("P" + n + " Crystal", 3);
        ui.ultParticles = new[] { Obj("Ult Particles", 0, 0, root) };

        Player player = root.AddComponent<Player>();
        player.powerUpIcons = new[] { Ui("CrumbyFloor"), Ui("Trampoline"), Ui("KnockArmour") };
        // The death image starts hidden and is added to Banners, so the host prints when it is
        // shown.
        player.playerDeath = Shown(Ui("P" + n + " Death").gameObject, false).GetComponent<Image>();
        player.powerUpFX = Fx("PowerUpFX"); player.powerCrystalFX = Fx("PowerCrystalFX"); player.powerUpFXTransform = root.transform;
        // The start location is a separate unparented object at the spawn point, so it stays put
        // while the root moves.
        player.startLocation = Obj("Player" + n + " Start", start.x, start.y).transform;
        // Colors has four entries, so index must be below 4.
        player.playerColor = Colors[index];
        player.playerNumber = n;
        player.getHitLocation = player.getHitPos = root.transform;
        // SpawnCircle asks for a 2 s lifetime. Fx caches by name, so any effect requested again
        // here, such as AttackFX or GetHitFX, is the same prefab with the lifetime from its first
        // request.
        player.playerSpawnFX = Fx("PlayerSpawnFX"); player.spawnCircle = Fx("SpawnCircle", 2f);
        player.aiGO = ai;
        player.powerUpUIParticles = Obj("PowerUp UI Particles", 0, 0, root);

        PlayerMovement movement = root.AddComponent<PlayerMovement>();
        movement._moveSpeed = Float(8); movement._trampolineForwardSpeed = Float(2); movement._jumpPower = Float(25);
        movement.getInput = keys;
        movement.runFX = Obj("RunFX", 0, -1, root);
        movement.jumpFX = Fx("JumpFX"); movement.jumpFXTransform = root.transform;
        movement.LeftRayStartPoint = Obj("LeftRay", -0.4f, -0.9f, root).transform;
        movement.RightRayStartPoint = Obj("RightRay", 0.4f, -0.9f, root).transform;
        // Layer masks are bit sets: block layer 8 gives 1 << 8 = 256.
        movement.blockLayer = 1 << BlockLayer;

        KnockBack knockBack = root.AddComponent<KnockBack>();
        knockBack.knockBackSpeed = Float(10); knockBack.blockLayer = 1 << BlockLayer;
        knockBack.stunnedFX = Obj("StunnedFX", 0, 1, root);

        UsePowerUp usePowerUp = root.AddComponent<UsePowerUp>();
        usePowerUp.invincibility = Fx("KnockArmourFX", 5f); usePowerUp.invArmourPos = root.transform;
        // A lifetime of 0 makes Fx add no DestroyByTime, so BlockPowerUpFX never removes itself.
        usePowerUp.getInput = keys; usePowerUp.blockLayer = 1 << BlockLayer; usePowerUp.blockFX = Fx("BlockPowerUpFX", 0f);

        SetTrap trap = root.AddComponent<SetTrap>();
        trap.setTrapCD = Fx("TrapCD", 3f); trap.markerPosition = root.transform; trap.blockLayer = 1 << BlockLayer; trap.getInput = keys;

        PlayerAttack attack = root.AddComponent<PlayerAttack>();
        // The normal attack knocks back 4 units; the power attack below uses 6 with the same range
        // of 3.
        attack.knockBackDistance = Float(4); attack.attackRange = 3; attack.playerLayer = 1 << PlayerLayer; attack.getInput = keys;
        attack.attackFX = Fx("AttackFX"); attack.airAttackFX = Fx("AirAttackFX"); attack.attackFXTransform = root.transform; attack.getHitFX = Fx("GetHitFX");
        // The attack reuses the air sensor object built above; AirAttackFX is the cached prefab
        // that sensor already holds.
        attack.airAttackRangeCheck = air; attack.airAttackHitFX = Fx("AirAttackHitFX"); attack.airGetHitFX = Fx("AirGetHitFX");

        PlayerPowerAttack power = root.AddComponent<PlayerPowerAttack>();
        power.knockBackDistance = Float(6); power.attackRange = 3; power.playerLayer = 1 << PlayerLayer; power.getInput = keys;
        power.attackFX = Fx("AttackFX"); power.attackFXTransform = power.powerAttackFXPos = root.transform; power.getHitFX = Fx("GetHitFX");
        // All three power-attack strengths share one particle prefab.
        power.weakPowerAtkParticle = power.mediumPowerAtkParticle = power.strongPowerAtkParticle = Fx("PowerAttackParticle");
        power.weakGetCrystal = Obj("Weak Crystal", 0, 1, root); power.mediumGetCrystal = Obj("Medium Crystal", 0, 1, root); power.strongGetCrystal = Obj("Strong Crystal", 0, 1, root);
        // The three crystal indicators start hidden.
        foreach (GameObject indicator in new[] { power.weakGetCrystal, power.mediumGetCrystal, power.strongGetCrystal }) indicator.SetActive(false);
        power.weakPowerAttackFX = Fx("WeakPowerAttackFX"); power.mediumPowerAttackFX = Fx("MediumPowerAttackFX"); power.strongPowerAttackFX = Fx("StrongPowerAttackFX");
        power.powerAttackGetHitFX = Fx("PowerAttackGetHitFX"); power.airAttackHitFX = Fx("AirAttackHitFX"); power.airGetHitFX = Fx("AirGetHitFX");

        CounterAttack counter = root.AddComponent<CounterAttack>();
        counter.getInput = keys;
        counter.counteredText = Fx("CounteredText");
        // Fx returns the cached CounteredText for every fighter after the first, so this check
        // keeps the shared prefab from getting a second CounterText.
        if (counter.counteredText.GetComponent<CounterText>() == null) counter.counteredText.AddComponent<CounterText>();

        PlayerUltimate ultimate = root.AddComponent<PlayerUltimate>();
        ultimate.getInput = keys; ultimate.activePoint = ultimate.ultCheckPoint = root.transform;
        // Ultimate hits and block checks both use only the block layer.
        ultimate.ultiAffectingLayers = ultimate.blockLayer = 1 << BlockLayer;
        ultimate.ultParticles = Fx("UltParticles"); ultimate.ultFX = Fx("UltFX");
        ultimate.fxGameObjects = new GameObject[0];
        return player;
    }

    /// <summary>The computer player, with its sensors placed around the fighter.</summary>
    static GameObject MakeAI(GameObject ai, Transform safePoint)
    {
        // Every computer player gets the same safe point passed down from BuildMatch.
        ai.AddComponent<CharacterAI>().safePoint = safePoint;
        // Local helper that makes a child of parent, or of ai when no parent is given, adds
        // behaviour T and a trigger box of the given size.
        GameObject Sensor<T>(string name, float x, float y, float width, float height, GameObject parent = null) where T : MonoBehaviour
        {
            GameObject sensor = Obj(name, x, y, parent ?? ai);
            sensor.AddComponent<T>();
            Box(sensor, width, height, true);
            return sensor;
        }
        // Only the right sensor's object is stored, so it can be handed to MovementAI below.
        GameObject right = Sensor<RightColCheck>("RightCheck", 1.2f, -1.3f, 0.4f, 0.4f);
        Sensor<LeftColCheck>("LeftCheck", -1.2f, -1.3f, 0.4f, 0.4f);
        GameObject move = Obj("MovementAI", 0, 0, ai);
        GameObject jump = Obj("JumpAI", 0, 0, ai);
        // Both jump sensors hang under JumpAI's object: one 1×3 box 4.5 above, and one 1×0.6 box 4
        // ahead at foot level.
        GameObject jumpCheck = Sensor<JumpColCheck>("JumpCheck", 0, 4.5f, 1, 3, jump);
        Sensor<ForwardJumpColCheck>("ForwardJumpCheck", 4, -1.3f, 1, 0.6f, jump);
        MovementAI movementAI = move.AddComponent<MovementAI>();
        movementAI.rightCheck = right;
        movementAI.jumpAIGO = jump;
        // MovementAI and JumpAI each hold the other's object, so both exist before either
        // reference is set.
        JumpAI jumpAI = jump.AddComponent<JumpAI>();
        jumpAI.jumpCol = jumpCheck;
        jumpAI.moveAI = move;
        GameObject attack = Obj("AttackAI", 0, 0, ai);
        attack.AddComponent<AttackAI>();
        // The target sensor has the same 3×2 size and 1.5 offset as the fighter's air-attack
        // range.
        Sensor<TargetCheck>("TargetCheck", 1.5f, 0, 3, 2, attack);
        GameObject trap = Obj("TrapAndPowerUPAI", 0, 0, ai);
        trap.AddComponent<TrapAndPowerUPAI>();
        Sensor<PowerUpColCheck>("PowerUpColCheck", 0, -1.3f, 0.5f, 0.4f, trap);
        Obj("FindPowerCrystalAI", 0, 0, ai).AddComponent<FindPowerCrystalAI>();
        return ai;
    }

    /// <summary>
    /// The name doubles as the PowerUpType member: Enum.Parse throws unless it matches exactly, as
    /// CrumbyFloor, Trampoline and KnockArmour do.
    /// </summary>
    static GameObject PowerUpPrefab<T>(string name) where T : PowerUp
    {
        GameObject prefab = Engine.Prefab(new GameObject(name));
        Box(prefab, 1, 1, true);
        T powerUp = prefab.AddComponent<T>();
        powerUp.powerUpName = name;
        powerUp.powerUpType = System.Enum.Parse<PowerUpType>(name);
        powerUp.candyFX = Fx("CandyFX");
        return prefab;
    }

    /// <summary>
    /// A kinematic body keeps its set velocity, so a bird flies straight at speed (6 right, -6
    /// left). Over its 14 s life it covers 84 units, more than the 80 between the bird spawns at x
    /// = -40 and 40.
    /// </summary>
    static GameObject Bird(string name, float speed)
    {
        GameObject prefab = Engine.Prefab(new GameObject(name));
        Rigidbody2D body = prefab.AddComponent<Rigidbody2D>();
        body.isKinematic = true;
        body.velocity = new Vector2(speed, 0);
        prefab.AddComponent<DestroyByTime>().lifetime = 14f;
        return prefab;
    }

    /// <summary>
    /// A solid 1×1 ball under fivefold gravity; force goes to xValue, +30 for the left thrower and
    /// -30 for the right.
    /// </summary>
    static GameObject SnowBall(string name, int force)
    {
        GameObject prefab = Engine.Prefab(new GameObject(name));
        prefab.AddComponent<Rigidbody2D>().gravityScale = 5f;
        Box(prefab, 1, 1, false);
        prefab.AddComponent<SnowBall>().xValue = force;
        return prefab;
    }

    /// <summary>
    /// A 2×1 trigger that stuns, with direction +0.2 or -0.2 by side; it removes itself after 6 s.
    /// </summary>
    static GameObject SnowPunch(string name, float direction)
    {
        GameObject prefab = Engine.Prefab(new GameObject(name));
        Box(prefab, 2, 1, true);
        prefab.AddComponent<EnviromentStun>().direction = direction;
        prefab.AddComponent<DestroyByTime>().lifetime = 6f;
        return prefab;
    }
}

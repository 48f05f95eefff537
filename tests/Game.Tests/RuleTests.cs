/*
 * Checks the rules that the player-facing jobs rely on: slot order, stacking and refusal in the
 * inventory, the generator's per-rarity caps, budgets, weights and floors, the hit cooldown and
 * invulnerability, exit locking and range, node lookups out of range, and the colliders a
 * projectile passes through or stops at. It uses the same Play helpers as the job tests: Level to
 * load, Run for input, and Host and Read for private fields.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

/// <summary>The rules, branches and error paths that the jobs rest on.</summary>
public class RuleTests
{
    /// <summary>
    /// Looks the generator up on every access, so every call uses the current scene's instance.
    /// </summary>
    private static WeaponGenerator Generator => Object.FindAnyObjectByType<WeaponGenerator>();

    [Fact]
    public void InventoryFillsSlotsInOrderStacksOnlyTheSameItemAndRefusesWhenFull()
    {
        Level();
        var inventory = Get<Inventory>("Player");
        WeaponData first = Generator.Generate(WeaponRarity.COMMON), second = Generator.Generate(WeaponRarity.COMMON);
        Assert.True(inventory.TryAddWeapon(first));
        Assert.True(inventory.TryAddWeapon(second));
        Assert.Same(first, inventory.weaponSlot1.item);
        Assert.Same(second, inventory.weaponSlot2.item);
        Assert.False(inventory.IsWeaponFull);
        // A third weapon is refused once both weapon slots are taken.
        Assert.False(inventory.TryAddWeapon(Generator.Generate(WeaponRarity.COMMON)));
        Assert.True(inventory.IsWeaponFull);

        UtilityItemData potion = ScriptableObject.CreateInstance<UtilityItemData>(), lookalike = ScriptableObject.CreateInstance<UtilityItemData>();
        potion.maxStackSize = lookalike.maxStackSize = 2;
        Assert.True(inventory.TryAddUtility(potion));
        Assert.True(inventory.TryAddUtility(potion));
        Assert.Equal(2, inventory.utilitySlot1.amount);
        // With a stack size of 2, the third potion goes into slot 2.
        Assert.True(inventory.TryAddUtility(potion));
        Assert.Same(potion, inventory.utilitySlot2.item);
        // Another instance with the same settings does not stack, so it is refused even though
        // slot 2 still has room.
        Assert.False(inventory.TryAddUtility(lookalike));
        Assert.Equal(1, inventory.utilitySlot2.amount);
        Assert.True(inventory.IsUtilityFull);
    }

    [Fact]
    public void GeneratorKeepsItsBudgetsWeightsAndFloors()
    {
        Level();
        WeaponData uncommon = Generator.Generate(WeaponRarity.UNCOMMON);
        // Before traits, UNCOMMON weapons have 2 damage and a speed of 10.5.
        Assert.Equal(2, uncommon.damage - uncommon.traits.Sum(t => t.damageBonus));
        Assert.Equal(10.5f, uncommon.projectileSpeed / uncommon.traits.Aggregate(1f, (m, t) => m * t.projectileSpeedMultiplier), 3);
        // CORRUPTED weapons always carry exactly one fixed trait.
        Assert.Equal(new[] { "Corrupted Power" }, Generator.Generate(WeaponRarity.CORRUPTED).traits.Select(t => t.traitName));

        // These arrays are indexed by rarity value 0 to 4; the loop tests each rarity 20 times,
        // and no trait may appear twice.
        int[] caps = { 2, 4, 5, 6, 7 }, budgets = { 10, 20, 30, 40, 50 };
        for (int i = 0; i < 100; i++)
        {
            var rarity = (WeaponRarity)(i % 5);
            WeaponTrait[] traits = Generator.Generate(rarity).traits;
            Assert.InRange(traits.Length, 0, caps[(int)rarity]);
            Assert.InRange(traits.Sum(t => t.points), 0, budgets[(int)rarity]);
            Assert.Equal(traits.Length, traits.Select(t => t.traitName).Distinct().Count());
            Assert.All(traits, t => Assert.True(t.IsAllowedFor(rarity)));
        }

        // Weights of zero or below are never chosen, so RARE is the only possible result.
        Host.Set(Generator, "rarityWeights", new[] { new RarityWeight(WeaponRarity.COMMON, 0), new RarityWeight(WeaponRarity.UNCOMMON, -5), new RarityWeight(WeaponRarity.RARE, 3) });
        Assert.All(Enumerable.Range(0, 20), _ => Assert.Equal(WeaponRarity.RARE, Generator.GenerateRandom().rarity));
        Host.Set(Generator, "rarityWeights", new[] { new RarityWeight(WeaponRarity.RARE, 0) });
        // With no positive weight left, the roll falls back to COMMON.
        Assert.Equal(WeaponRarity.COMMON, Generator.GenerateRandom().rarity);

        Host.Set(Generator, "baseDamage", -10);
        Host.Set(Generator, "commonPoints", 0);
        WeaponData plain = Generator.Generate(WeaponRarity.COMMON);
        // Damage never falls below 1, and with no trait points the name leaves out the trait part.
        Assert.Equal(1, plain.damage);
        Assert.Equal("COMMON Generated Weapon", plain.itemName);
    }

    [Fact]
    public void PlayerIgnoresHitsWithinTheCooldownOrWhileInvulnerable()
    {
        Level();
        var health = Get<PlayerHealth>("Player");
        health.Damage(2);
        // A second hit during the cooldown is ignored: 10 - 2 = 8, not 6.
        health.Damage(2);
        Assert.Equal(8, health.Health);
        // Waiting past the cooldown shows that only invulnerability blocks the next hit.
        Run("wait 1.1");
        health.IsInvulnerable = true;
        health.Damage(2);
        Assert.Equal(8, health.Health);
        health.IsInvulnerable = false;
        health.Damage(2);
        Assert.Equal(6, health.Health);
        Assert.Equal("6/10", Text("HUDHealth"));
    }

    [Fact]
    public void ExitUnlocksOnlyForItsBossAndWorksOnlyOnceInRange()
    {
        Level();
        GameObject exit = Find("Exit");
        Get<BossDeathNotifier>("Boss").Damage(10);
        // An exit that appears once the boss is already dead unlocks at once.
        GameObject late = Object.Instantiate(exit, exit.transform.position, Quaternion.identity, exit.transform.parent);
        Run("wait 0.05");
        Assert.Equal("exitUnlocked", late.GetComponent<SpriteRenderer>().sprite.name);
        // With no boss at all it stays locked.
        GameObject lone = Object.Instantiate(exit, new Vector3(80f, 0f), Quaternion.identity);
        Run("wait 0.05");
        Assert.Equal("exitLocked", lone.GetComponent<SpriteRenderer>().sprite.name);

        var script = exit.GetComponent<NextLevelScript>();
        // At the spawn point the player is out of reach, so the level stays at 1.
        script.Interact();
        Assert.Equal(1, Read(LevelGenerator.Instance, "currentLevel"));
        Teleport(65.5f, 0f);
        script.Interact();
        // The first interaction moves the player back to the origin in level 2, so the second one
        // does nothing.
        script.Interact();
        Assert.Equal(2, Read(LevelGenerator.Instance, "currentLevel"));
    }

    [Fact]
    public void LevelNodeGivesNullOutOfRangeAndRemovesOneMirrorLinkAtATime()
    {
        var node = new BasicLevelNode();
        var other = new BasicLevelNode();
        Assert.Null(node.GetNodeAt(0));
        // Lookups out of range, including negative indexes, return null instead of throwing.
        Assert.Null(node.GetConnection(-1));
        node.addConnection(other, true);
        node.addConnection(other, true);
        // Two identical one-way links stay separate, and removing the reverse link takes away only
        // one of them.
        node.removeReverseConnection(other);
        Assert.Single(node.GetAllConnections());
    }

    [Fact]
    public void ProjectilePassesItsOwnerAndIsAbsorbedByWalls()
    {
        Level();
        Get<Projectile>("Spikes").owner = Player;
        var part = new GameObject("Shield");
        part.transform.SetParent(Player.transform, false);
        part.transform.localPosition = new Vector3(0f, 2f);
        part.AddComponent<BoxCollider2D>();
        Teleport(0f, 1f);
        // Neither the player nor the child collider placed 2 units above it sets off its own
        // spikes, so health stays at 10 and the spikes remain.
        Teleport(0f, 3f);
        Assert.Equal(10, Get<PlayerHealth>("Player").Health);
        Assert.NotNull(Find("Spikes"));

        var boss = Get<BossDeathNotifier>("Boss");
        // On the Wall layer, the boss stops the shot like a wall: the projectile is removed and
        // the boss keeps all 10 health.
        boss.gameObject.layer = LayerMask.NameToLayer("Wall");
        Get<Inventory>("Player").AddItem(Generator.Generate(WeaponRarity.COMMON));
        Teleport(57f, 0f);
        Run("tap 1", "mouse 1500 540", "wait 0.05", "press leftButton", "wait 0.25", "release leftButton", "wait 1");
        Assert.Equal(10, boss.Health);
        Assert.Null(Find("Projectile(Clone)"));
    }
}

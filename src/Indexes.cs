/*
 * Builds named game data into public static dictionaries, each keyed by a name string: weapons,
 * armor, support gear, a cover object, a vehicle, loadouts, squad positions, squad templates and
 * settlement facilities. FixedBuild runs the combat and settlement builders behind the
 * indexInitialized flag. BuildMoreStuff builds the one fixed faction separately and writes it into
 * the campaign master instead of this class. Later builders look up earlier entries by name, so
 * the order inside BuildFightStuff must be kept: weapons, armor and gear before loadouts, loadouts
 * before positions, and positions before squads.
 */
using System.Collections.Generic;
using UnityEngine;
public static class Indexes {    
    /// <summary>
    /// Entry point for the combat and settlement indexes. Dictionary.Add throws on a key that is
    /// already present, so a second full build would fail. The flag turns every later call into a
    /// no-op.
    /// </summary>
    public static void FixedBuild() {
        if (!indexInitialized) {
            BuildFightStuff();
            BuildSettlementStuff();
        }
        // The flag is set only after both builders return. If either builder throws, the flag
        // stays false.
        indexInitialized = true;
    }

    /// <summary>
    /// The order matters. BuildWheeledVehicles reads weapons["LMG"], and BuildLoadoutTemplates
    /// reads weapons, armors and auxSupportGear. BuildSquadPositions reads loadoutTemplates, and
    /// BuildSquadTemplates reads squadPositionTemplates. Each lookup uses the indexer, which throws
    /// KeyNotFoundException if the name has not been added yet.
    /// </summary>
    private static void BuildFightStuff() {
        BuildWeapons();
        BuildArmor();
        BuildPrimarySupportGear();
        BuildAuxSupportGear();
        BuildCoverObjects();
        BuildWheeledVehicles();
        BuildLoadoutTemplates();
        BuildSquadPositions();
        BuildSquadTemplates();
    }

    /// <summary>
    /// Settlement data needs nothing from the combat indexes, so this can run before or after
    /// BuildFightStuff.
    /// </summary>
    private static void BuildSettlementStuff() {
        BuildFacilities();
    }

    /// <summary>
    /// Runs apart from FixedBuild and has no initialized flag of its own.
    /// Master.staticMaster.campaignMaster must already exist when this is called.
    /// </summary>
    public static void BuildMoreStuff() {
        BuildFixedFactions();
    }

    /// <summary>
    /// Each weapon is stored under its weaponName, except the beam rifle at the end. A repeated key
    /// would make Add throw and stop the whole build.
    /// </summary>
    private static void BuildWeapons() {
        //Conventional firearms
        Weapon pistol ;
        // The pistol sets no accuracy, recoilPerShot or recoilRecoveryRate, so those keep whatever
        // Weapon initializes them to.
        pistol = new Weapon();
        pistol.weaponName = "Pistol";
        pistol.fireMode = Weapon.FireType.burst;
        pistol.shotsPerBurst = 1;
        pistol.weaponSize = 1;
        pistol.damage = 3;
        pistol.armorPen = 0;
        pistol.fireRate = .8f;
        pistol.magazineCap = 15;
        pistol.magazineRounds = 15;
        // Every weapon in this method starts with a full magazine and a reserve of three
        // magazines, for example 15 and 45 here, or 500 and 1500 on the LMG.
        pistol.reserveRounds = 45;
        pistol.magazineReloadDelay = 2.0f;
        pistol.range = 5.0f;
        pistol.velocity = 10f;
        pistol.bulletReference = "small solid";
        weapons.Add(pistol.weaponName, pistol);

        Weapon smg;
        smg = new Weapon();
        smg.weaponName = "SMG";
        smg.fireMode = Weapon.FireType.burst;
        smg.shotsPerBurst = 1;
        smg.weaponSize = 2;
        smg.damage = 3;
        smg.armorPen = 0;
        smg.fireRate = 0.03f;
        smg.magazineCap = 30;
        smg.magazineRounds = 30;
        smg.reserveRounds = 90;
        smg.magazineReloadDelay = 2.0f;
        smg.accuracy = 0.07f;
        smg.recoilPerShot = 0.025f;
        smg.recoilRecoveryRate = 0.25f;
        smg.range = 5.0f;
        smg.velocity = 12f;
        smg.bulletReference = "small solid";
        weapons.Add(smg.weaponName, smg);

        Weapon ar;
        ar = new Weapon();
        ar.weaponName = "Assault Rifle";
        ar.fireMode = Weapon.FireType.burst;
        ar.shotsPerBurst = 1;
        ar.weaponSize = 3;
        ar.damage = 3;
        ar.armorPen = 0;
        ar.fireRate = 0.05f;
        ar.magazineCap = 30;
        ar.magazineRounds = 30;
        ar.reserveRounds = 90;
        ar.magazineReloadDelay = 2.0f;
        ar.accuracy = 0.05f;
        ar.recoilPerShot = 0.025f;
        ar.recoilRecoveryRate = 0.25f;
        ar.range = 10.0f;
        ar.velocity = 12f;
        ar.bulletReference = "small solid";
        weapons.Add(ar.weaponName, ar);

        // Starts from the Assault Rifle's Clone() passed to a Weapon constructor, so the Assault
        // Rifle must already be in the dictionary. Only name, damage, accuracy and range are
        // overridden: damage goes from 3 to 5 and range from 10 to 12.
        Weapon art1 = new Weapon(weapons["Assault Rifle"].Clone());
        art1.weaponName = "Assault Rifle Mk. III";
        art1.damage = 5;
        art1.accuracy = .03f;
        art1.range = 12f;
        weapons.Add(art1.weaponName, art1);

        // Also seeded from the Assault Rifle clone, but its changed stats are computed from art1,
        // so art1 has to be built first.
        Weapon art2 = new Weapon(weapons["Assault Rifle"].Clone());
        art2.weaponName = "Debug Master Rifle";
        // The product is a double cast to short, which truncates: 5 * 1.25 = 6.25 becomes 6. In
        // the same way, accuracy becomes .03 * .75 = .0225 and range becomes 12 * 1.25 = 15.
        art2.damage = (short)(art1.damage * 1.25);
        art2.accuracy = art1.accuracy * .75f;
        art2.range = art1.range * 1.25f;
        // art1 never sets its own reload delay, so this scales whatever art1 received through the
        // clone by .75.
        art2.magazineReloadDelay = art1.magazineReloadDelay * .75f;
        weapons.Add(art2.weaponName, art2);

        Weapon pr;
        pr = new Weapon();
        pr.weaponName = "Precision Rifle";
        pr.fireMode = Weapon.FireType.burst;
        pr.shotsPerBurst = 1;
        pr.weaponSize = 3;
        pr.damage = 5;
        pr.armorPen = 0;
        pr.fireRate = 1f;
        pr.magazineCap = 5;
        pr.magazineRounds = 5;
        pr.reserveRounds = 15;
        pr.magazineReloadDelay = 2.0f;
        pr.accuracy = 0f;
        pr.recoilPerShot = 0.05f;
        pr.recoilRecoveryRate = 0.25f;
        pr.range = 20.0f;
        pr.velocity = 12f;
        pr.bulletReference = "small solid";
        weapons.Add(pr.weaponName, pr);

        Weapon lmg;
        lmg = new Weapon();
        lmg.weaponName = "LMG";
        lmg.fireMode = Weapon.FireType.burst;
        lmg.shotsPerBurst = 1;
        lmg.weaponSize = 4;
        lmg.damage = 5;
        lmg.armorPen = 0;
        lmg.fireRate = 0.03f;
        lmg.magazineCap = 500;
        lmg.magazineRounds = 500;
        lmg.reserveRounds = 1500;
        lmg.magazineReloadDelay = 4.0f;
        lmg.accuracy = 0.07f;
        lmg.recoilPerShot = 0.025f;
        lmg.recoilRecoveryRate = 0.25f;
        lmg.range = 10.0f;
        lmg.velocity = 12f;
        lmg.bulletReference = "small solid";
        weapons.Add(lmg.weaponName, lmg);

        Weapon hmg;
        hmg = new Weapon();
        hmg.weaponName = "HMG";
        hmg.fireMode = Weapon.FireType.burst;
        hmg.shotsPerBurst = 1;
        hmg.weaponSize = 5;
        hmg.damage = 11;
        hmg.armorPen = 0;
        hmg.fireRate = 0.05f;
        hmg.magazineCap = 300;
        hmg.magazineRounds = 300;
        hmg.reserveRounds = 900;
        hmg.magazineReloadDelay = 4.0f;
        hmg.accuracy = 0.05f;
        hmg.recoilPerShot = 0.025f;
        hmg.recoilRecoveryRate = 0.25f;
        hmg.range = 20.0f;
        hmg.velocity = 12f;
        hmg.bulletReference = "small solid";
        weapons.Add(hmg.weaponName, hmg);

        // Differs from the rifles mainly in damage 20, a 1.5 fireRate and the "frag grenade"
        // bulletReference. It is the only firearm here that does not use "small solid".
        Weapon glauncher;
        glauncher = new Weapon();
        glauncher.weaponName = "Grenade Launcher";
        glauncher.fireMode = Weapon.FireType.burst;
        glauncher.shotsPerBurst = 1;
        glauncher.weaponSize = 3;
        glauncher.damage = 20;
        glauncher.armorPen = 0;
        glauncher.fireRate = 1.5f;
        glauncher.magazineCap = 5;
        glauncher.magazineRounds = 5;
        glauncher.reserveRounds = 15;
        glauncher.magazineReloadDelay = 3.0f;
        glauncher.accuracy = 0.0f;
        glauncher.recoilPerShot = 0.05f;
        glauncher.recoilRecoveryRate = 0.25f;
        glauncher.range = 5.0f;
        glauncher.velocity = 12f;
        glauncher.bulletReference = "frag grenade";
        weapons.Add(glauncher.weaponName, glauncher);

        //Beam Guns
        Weapon br1;
        // Uses FireType.beam with zero velocity, recoil and recovery. It sets no weaponSize.
        br1 = new Weapon();
        br1.weaponName = "Beam Rifle";
        br1.fireMode = Weapon.FireType.beam;
        br1.shotsPerBurst = 1;
        br1.damage = 3;
        br1.armorPen = 0;
        br1.fireRate = 0.05f;
        br1.magazineCap = 15;
        br1.magazineRounds = 15;
        br1.reserveRounds = 45;
        br1.magazineReloadDelay = 2.0f;
        br1.accuracy = 0.0f;
        br1.recoilPerShot = 0f;
        br1.recoilRecoveryRate = 0f;
        br1.range = 12.0f;
        br1.velocity = 0f;
        br1.bulletReference = "infantry beam";
        // The key is "t1 standard beam rifle", not the weaponName "Beam Rifle", so any lookup must
        // use this key.
        weapons.Add("t1 standard beam rifle", br1);
    }

    /// <summary>
    /// Light, medium and heavy suits have speed penalties of 0, 35 and 75. Basic Power Armor pairs
    /// the medium penalty of 35 with the heavy suit's durability of 70, reduction of 3 and two
    /// secondary slots.
    /// </summary>
    private static void BuildArmor() {
        //conventional armor
        Armor currArmor;
        currArmor = new Armor();
        currArmor.name = "Light Recon Suit";
        currArmor.armorClass = Armor.WeightClass.light;
        currArmor.speedPenalty = .00f;
        // durability is indexed without being created here, so Armor must allocate an array of at
        // least two entries. Both entries get the same value, 30 in this case.
        currArmor.durability[1] = 30;
        currArmor.durability[0] = 30;
        currArmor.reduction = 1.0f;
        currArmor.primaryEquipSlots = 1;
        currArmor.secondaryEquipSlots = 0;
        armors.Add(currArmor.name, currArmor);

        currArmor = new Armor();
        currArmor.name = "Medium Combat Suit";
        currArmor.armorClass = Armor.WeightClass.medium;
        currArmor.speedPenalty = 35f;
        currArmor.durability[1] = 50;
        currArmor.durability[0] = 50;
        currArmor.reduction = 2.0f;
        currArmor.primaryEquipSlots = 1;
        currArmor.secondaryEquipSlots = 1;
        armors.Add(currArmor.name, currArmor);

        currArmor = new Armor();
        currArmor.name = "Heavy Assault Suit";
        currArmor.armorClass = Armor.WeightClass.heavy;
        currArmor.speedPenalty = 75f;
        currArmor.durability[1] = 70;
        currArmor.durability[0] = 70;
        currArmor.reduction = 3.0f;
        currArmor.primaryEquipSlots = 1;
        currArmor.secondaryEquipSlots = 2;
        armors.Add(currArmor.name, currArmor);

        currArmor = new Armor();
        currArmor.name = "Basic Power Armor";
        currArmor.armorClass = Armor.WeightClass.powered;
        currArmor.speedPenalty = 35f;
        currArmor.durability[1] = 70;
        currArmor.durability[0] = 70;
        currArmor.reduction = 3.0f;
        currArmor.primaryEquipSlots = 1;
        currArmor.secondaryEquipSlots = 2;
        armors.Add(currArmor.name, currArmor);
    }

    /// <summary>
    /// Primary gear is added to auxSupportGear, the same dictionary that BuildAuxSupportGear fills.
    /// Names must therefore be unique across both methods. The requirement field, not the
    /// dictionary, marks an item as Primary or Secondary.
    /// </summary>
    private static void BuildPrimarySupportGear() {
        SupportEquip temp;
        temp = new SupportEquip();
        temp.equipName = "Empty Primary Slot";
        temp.description = "There is nothing in this equipment slot.";
        temp.requirement = SupportEquip.SizeRequirement.Primary;
        temp.archetype = SupportEquip.Archetype.Passive;
        auxSupportGear.Add(temp.equipName, temp);

        temp = new SupportEquip();
        temp.equipName = "Comms Pack";
        temp.description = "Communications equipment and a signal booster grant the squad wide-range data transfer.";
        temp.requirement = SupportEquip.SizeRequirement.Primary;
        temp.archetype = SupportEquip.Archetype.Passive;
        temp.flag = "comms";
        auxSupportGear.Add(temp.equipName, temp);
    }

    /// <summary>
    /// Must run after BuildPrimarySupportGear only by convention; neither method reads the other's
    /// entries.
    /// </summary>
    private static void BuildAuxSupportGear() {
        SupportEquip temp;
        temp = new SupportEquip();
        temp.equipName = "Empty Auxilliary Slot";
        temp.description = "There is nothing in this equipment slot.";
        temp.requirement = SupportEquip.SizeRequirement.Secondary;
        temp.archetype = SupportEquip.Archetype.Passive;
        auxSupportGear.Add(temp.equipName, temp);

        temp = new SupportEquip();
        temp.equipName = "Extended Ammunition Reserves";
        temp.description = "These bags, pouches, and pockets double available ammunition reserves.";
        temp.requirement = SupportEquip.SizeRequirement.Secondary;
        temp.archetype = SupportEquip.Archetype.Passive;
        // where and power work as a pair: "ammo" with 2 matches the doubled reserves in the
        // description, and "armor repair" with 1 is used for the nanites. Entries without them
        // keep the SupportEquip defaults.
        temp.where = "ammo";
        temp.power = 2f;
        auxSupportGear.Add(temp.equipName, temp);

        temp = new SupportEquip();
        temp.equipName = "Large Grenade Pack";
        temp.description = "[Unfinished] A large pack of three frag grenades";
        // Built here with the auxiliary gear, yet it carries SizeRequirement.Primary.
        temp.requirement = SupportEquip.SizeRequirement.Primary;
        temp.archetype = SupportEquip.Archetype.Passive;
        auxSupportGear.Add(temp.equipName, temp);

        temp = new SupportEquip();
        temp.equipName = "Grenade Pack";
        temp.description = "[Unfinished] A small pack containing a frag grenade.";
        temp.requirement = SupportEquip.SizeRequirement.Secondary;
        temp.archetype = SupportEquip.Archetype.Passive;
        auxSupportGear.Add(temp.equipName, temp);

        temp = new SupportEquip();
        temp.equipName = "Auto-Repair Nanites";
        temp.description = "Repair nanites slowly repair the armor it's attached to.";
        temp.requirement = SupportEquip.SizeRequirement.Secondary;
        temp.archetype = SupportEquip.Archetype.Passive;
        temp.where = "armor repair";
        temp.power = 1f;
        // Only the Comms Pack and this item set a flag string.
        temp.flag = "autorepair nanites";
        auxSupportGear.Add(temp.equipName, temp);
    }

    /// <summary>
    /// Defines a single cover object with 3 hp and its own Armor instance, which has 300 in both
    /// durability entries and reduction 1. The armor's armorClass is left unset.
    /// </summary>
    private static void BuildCoverObjects() {
        CombatEntity debugWall = new CombatEntity();
        debugWall.archetype = CombatEntity.EntityArchetype.CoverObject;
        debugWall.name = "debug wall";
        debugWall.hp[1] = 3;
        // Copies hp[1] into hp[0], so both entries start at 3.
        debugWall.hp[0] = debugWall.hp[1];
        Armor debugWallArmor = new Armor();
        debugWallArmor.name = "debug aegis";
        debugWallArmor.durability[0] = 300f;
        debugWallArmor.durability[1] = 300f;
        debugWallArmor.reduction = 1f;
        debugWall.armor = debugWallArmor;
        coverObjects.Add(debugWall.name, debugWall);
    }

    /// <summary>
    /// The truck goes into charactersIndex, not coverObjects, under the literal key "truck".
    /// </summary>
    private static void BuildWheeledVehicles() {
        //the really basic ones
        CombatEntity temp = new CombatEntity();
        temp.name = "truck";
        temp.weaponSlot = 0;
        temp.hp[0] = 50;
        temp.hp[1] = 50;
        // Reads weapons["LMG"], so BuildWeapons must run first. The truck holds the Clone() result
        // rather than the index entry itself.
        temp.primaryWeapon = weapons["LMG"].Clone();
        // weaponsList is set to null explicitly. weaponSlot and speedModifier are both 0, and
        // adjustedSpeed is set directly to 6.
        temp.weaponsList = null;
        temp.adjustedSpeed = 6;
        temp.speedModifier = 0;
        charactersIndex.Add("truck", temp);
    }

    /// <summary>
    /// Builds seven loadouts that differ in armor, primary weapon and one to three support items.
    /// They assign dictionary entries directly, with no Clone() as used for the truck and the
    /// squads. supportEquip is added to without being created here, so Loadout must initialize it.
    /// </summary>
    private static void BuildLoadoutTemplates() {
        Loadout temp = new Loadout();
        temp.loadoutName = "Precision Recon";
        temp.equippedArmor = armors["Light Recon Suit"];
        temp.primaryWeapon = weapons["Precision Rifle"];
        temp.secondaryWeapon = weapons["SMG"];
        // The Comms Pack from the primary builder and the gear from the auxiliary builder are both
        // resolved through the single auxSupportGear dictionary.
        temp.supportEquip.Add(auxSupportGear["Comms Pack"]);
        loadoutTemplates.Add(temp.loadoutName, temp);

        temp = new Loadout();
        temp.loadoutName = "Combat Rifleman";
        temp.equippedArmor = armors["Medium Combat Suit"];
        temp.primaryWeapon = weapons["Assault Rifle"];
        temp.secondaryWeapon = weapons["Pistol"];
        temp.supportEquip.Add(auxSupportGear["Large Grenade Pack"]);
        temp.supportEquip.Add(auxSupportGear["Extended Ammunition Reserves"]);
        loadoutTemplates.Add(temp.loadoutName, temp);

        temp = new Loadout();
        temp.loadoutName = "Combat CommOps";
        temp.equippedArmor = armors["Medium Combat Suit"];
        temp.primaryWeapon = weapons["Assault Rifle"];
        temp.secondaryWeapon = weapons["Pistol"];
        temp.supportEquip.Add(auxSupportGear["Comms Pack"]);
        temp.supportEquip.Add(auxSupportGear["Extended Ammunition Reserves"]);
        loadoutTemplates.Add(temp.loadoutName, temp);

        temp = new Loadout();
        temp.loadoutName = "Combat Marksman";
        temp.equippedArmor = armors["Medium Combat Suit"];
        temp.primaryWeapon = weapons["Precision Rifle"];
        temp.secondaryWeapon = weapons["Pistol"];
        temp.supportEquip.Add(auxSupportGear["Large Grenade Pack"]);
        temp.supportEquip.Add(auxSupportGear["Extended Ammunition Reserves"]);
        loadoutTemplates.Add(temp.loadoutName, temp);

        temp = new Loadout();
        temp.loadoutName = "Combat Heavy Gunner";
        temp.equippedArmor = armors["Medium Combat Suit"];
        temp.primaryWeapon = weapons["LMG"];
        temp.secondaryWeapon = weapons["Pistol"];
        temp.supportEquip.Add(auxSupportGear["Large Grenade Pack"]);
        temp.supportEquip.Add(auxSupportGear["Extended Ammunition Reserves"]);
        loadoutTemplates.Add(temp.loadoutName, temp);

        temp = new Loadout();
        temp.loadoutName = "Heavy Gunner";
        temp.equippedArmor = armors["Heavy Assault Suit"];
        temp.primaryWeapon = weapons["LMG"];
        temp.secondaryWeapon = weapons["Pistol"];
        temp.supportEquip.Add(auxSupportGear["Large Grenade Pack"]);
        temp.supportEquip.Add(auxSupportGear["Extended Ammunition Reserves"]);
        temp.supportEquip.Add(auxSupportGear["Auto-Repair Nanites"]);
        loadoutTemplates.Add(temp.loadoutName, temp);

        temp = new Loadout();
        temp.loadoutName = "Powered Heavy Gunner";
        temp.equippedArmor = armors["Basic Power Armor"];
        temp.primaryWeapon = weapons["HMG"];
        temp.secondaryWeapon = weapons["Pistol"];
        temp.supportEquip.Add(auxSupportGear["Large Grenade Pack"]);
        temp.supportEquip.Add(auxSupportGear["Extended Ammunition Reserves"]);
        temp.supportEquip.Add(auxSupportGear["Auto-Repair Nanites"]);
        loadoutTemplates.Add(temp.loadoutName, temp);
    }

    /// <summary>
    /// Most position keys match their loadout names. The exceptions are "Recon" and "Rifleman",
    /// which use "Precision Recon" and "Combat Rifleman". BuildSquadTemplates looks up these
    /// position keys, not the loadout names.
    /// </summary>
    private static void BuildSquadPositions() {
        SquadPosition temp = new SquadPosition();
        temp.positionName = "Recon";
        temp.trooperLoadout = loadoutTemplates["Precision Recon"];
        squadPositionTemplates.Add(temp.positionName, temp);

        
        temp = new SquadPosition();
        temp.positionName = "Rifleman";
        temp.trooperLoadout = loadoutTemplates["Combat Rifleman"];
        squadPositionTemplates.Add(temp.positionName, temp);

        temp = new SquadPosition();
        temp.positionName = "Combat Marksman";
        temp.trooperLoadout = loadoutTemplates["Combat Marksman"];
        squadPositionTemplates.Add(temp.positionName, temp);

        temp = new SquadPosition();
        temp.positionName = "Combat CommOps";
        temp.trooperLoadout = loadoutTemplates["Combat CommOps"];
        squadPositionTemplates.Add(temp.positionName, temp);
        
        temp = new SquadPosition();
        temp.positionName = "Combat Heavy Gunner";
        temp.trooperLoadout = loadoutTemplates["Combat Heavy Gunner"];
        squadPositionTemplates.Add(temp.positionName, temp);
        
        temp = new SquadPosition();
        temp.positionName = "Heavy Gunner";
        temp.trooperLoadout = loadoutTemplates["Heavy Gunner"];
        squadPositionTemplates.Add(temp.positionName, temp);


        temp = new SquadPosition();
        temp.positionName = "Powered Heavy Gunner";
        temp.trooperLoadout = loadoutTemplates["Powered Heavy Gunner"];
        squadPositionTemplates.Add(temp.positionName, temp);
    }

    /// <summary>
    /// Each squad slot is a Clone() of a position template rather than the template itself. Squad
    /// sizes are: Recon Team 3, Fire Team 1 + 4 = 5, Heavy Assault Team 3, and Task Force 4 + 2 + 4
    /// = 10.
    /// </summary>
    private static void BuildSquadTemplates() {
        Squad temp = new Squad();
        temp.squadName = "Recon Team";
        temp.positions.AddMany(squadPositionTemplates["Recon"].Clone(), squadPositionTemplates["Recon"].Clone(), squadPositionTemplates["Rifleman"].Clone());
        temp.primaryObjective = Squad.StandardObjective.Capture;
        squadTemplates.Add(temp.squadName, temp);


        temp = new Squad();
        temp.squadName = "Fire Team";
        temp.positions.Add(squadPositionTemplates["Heavy Gunner"].Clone());
        // The byte counter runs 0 through 3, adding four Riflemen after the Heavy Gunner.
        for (byte i=0; i<4; i++) {
            temp.positions.Add(squadPositionTemplates["Rifleman"].Clone());
        }
        temp.primaryObjective = Squad.StandardObjective.Capture;
        squadTemplates.Add(temp.squadName, temp);
        
        temp = new Squad();
        temp.squadName = "Heavy Assault Team";
        temp.positions.AddMany(squadPositionTemplates["Heavy Gunner"].Clone(), squadPositionTemplates["Heavy Gunner"].Clone(), squadPositionTemplates["Powered Heavy Gunner"].Clone());
        // Heavy Assault Team is the only template given HuntSoft; the others use Capture.
        temp.primaryObjective = Squad.StandardObjective.HuntSoft;
        squadTemplates.Add(temp.squadName, temp);

        temp = new Squad();
        temp.squadName = "Task Force";
        temp.positions.AddMany(squadPositionTemplates["Combat CommOps"].Clone(), squadPositionTemplates["Combat CommOps"].Clone(), squadPositionTemplates["Combat Heavy Gunner"].Clone(), squadPositionTemplates["Combat Heavy Gunner"].Clone());
        // Task Force uses two AddMany calls followed by the loop, so its position order is
        // CommOps, heavy gunners, marksmen, then riflemen.
        temp.positions.AddMany(squadPositionTemplates["Combat Marksman"].Clone(), squadPositionTemplates["Combat Marksman"].Clone());
        for (byte i=0; i<4; i++) {
            temp.positions.Add(squadPositionTemplates["Rifleman"].Clone());
        }
        temp.primaryObjective = Squad.StandardObjective.Capture;
        squadTemplates.Add(temp.squadName, temp);
    }

    /// <summary>
    /// Facilities of several types share facilitiesIndex, which is typed as Facility, so Housing,
    /// Hospital and CommodityProcessor must derive from Facility. Each entry is keyed by its
    /// facilityName.
    /// </summary>
    private static void BuildFacilities() {
        Housing temp = new Housing();
        temp.facilityName = "Basic Housing";
        temp.facilityType = Facility.FacilityType.Housing;
        temp.description = "Spartan, yet functional housing usually seen on frontiers";
        temp.starRating = 1;
        // upgradesInto and downgradesInto are plain strings and are not checked against
        // facilitiesIndex here. None of the upgrade targets named in this method is added by it.
        temp.upgradesInto = "Housing";
        temp.downgradesInto = "Destroy";
        // The housing and barracks use -1 here, while the other three facilities use 1. How the
        // value is interpreted is up to the code that reads buildLimit.
        temp.buildLimit = -1f;
        temp.isMilitary = false;
        temp.maxCapacity = 10;
        facilitiesIndex.Add(temp.facilityName, temp);

        // The barracks reuses the Housing type, with FacilityType.Barracks and isMilitary set to
        // true.
        temp = new Housing();
        temp.facilityName = "Basic Barracks";
        temp.isMilitary = true;
        temp.facilityType = Facility.FacilityType.Barracks;
        temp.description = "This small structure is good enough for a small team, but not much else.";
        temp.starRating = 1;
        temp.upgradesInto = "Barracks";
        temp.downgradesInto = "Destroy";
        temp.buildLimit = -1f;
        temp.maxCapacity = 10;
        facilitiesIndex.Add(temp.facilityName, temp);

        Hospital hos = new Hospital();
        hos.facilityName = "Basic Military Hospital";
        hos.facilityType = Facility.FacilityType.MilitaryHospital;
        hos.description = "This hospital focuses on combat wounds over general welfare.";
        hos.starRating = 1;
        hos.upgradesInto = "Military Hospital";
        hos.downgradesInto = "Destroy";
        // labor, production and statBoosts are indexed without being allocated here, so Hospital
        // must create them. statBoosts is indexed by the integer value of Source.StatTypes.Combat.
        hos.labor[0] = 1;
        hos.buildLimit = 1f;
        hos.production[0] = 1f;
        hos.statBoosts[(int)Source.StatTypes.Combat] = 1;
        facilitiesIndex.Add(hos.facilityName, hos);

        CommodityProcessor rec = new CommodityProcessor();
        rec.facilityName = "Basic Recruitment Office";
        rec.facilityType = Facility.FacilityType.Recruitment;
        rec.description = "These are basic offices for military use, often seen recruiting civilians to local wildlife management teams";
        rec.starRating = 1;
        rec.upgradesInto = "Recruitment Office";
        rec.downgradesInto = "Destroy";
        rec.labor[0] = 1;
        rec.buildLimit = 1f;
        // The recruitment office takes "citizen" in and puts "reserve" out, with a production of 1
        // in its first entry.
        rec.commodityIn = "citizen";
        rec.commodityOut = "reserve";
        rec.production[0] = 1f;
        facilitiesIndex.Add(rec.facilityName, rec);

        // The training facility and the tactical command are plain Facility objects with no labor,
        // production or capacity set.
        Facility fac = new Facility();
        fac.facilityName = "Basic Training Facility";
        fac.facilityType = Facility.FacilityType.Training;
        fac.description = "This simple facility is little more than practice targets and surplus weapons, but serves its purpose.";
        fac.starRating = 1;
        fac.upgradesInto = "Training Facility";
        fac.downgradesInto = "Destroy";
        fac.buildLimit = 1f;
        facilitiesIndex.Add(fac.facilityName, fac);

        fac = new Facility();
        fac.facilityName = "Basic Tactical Command";
        fac.facilityType = Facility.FacilityType.TacCommand;
        fac.description = "Little more than a few rooms with monitors and comms equipment, it nonetheless coordinates troop operations";
        fac.starRating = 1;
        fac.upgradesInto = "Tactical Command";
        fac.downgradesInto = "Destroy";
        fac.buildLimit = 1f;
        facilitiesIndex.Add(fac.facilityName, fac);
    }

    /// <summary>
    /// Builds one Faction, "Great Faction", with five subfactions keyed by their true names. Only
    /// Player sets isPlayerSub, and only Pirates sets isCrazyPirate.
    /// </summary>
    private static void BuildFixedFactions() {
        Debug.Log("Setting up factions and subfactions...");
        Faction tempFac = new Faction();
        tempFac.factionTrueName = "Great Faction";
        Subfaction tempSub = new Subfaction();
        tempSub.subfactionTrueName = "Player";
        tempSub.isPlayerSub = true;
        tempFac.subfactions.Add(tempSub.subfactionTrueName, tempSub);
        tempSub = new Subfaction();
        tempSub.subfactionTrueName = "Medics";
        tempFac.subfactions.Add(tempSub.subfactionTrueName, tempSub);
        tempSub = new Subfaction();
        tempSub.subfactionTrueName = "Pirates";
        tempSub.isCrazyPirate = true;
        tempFac.subfactions.Add(tempSub.subfactionTrueName, tempSub);
        tempSub = new Subfaction();
        tempSub.subfactionTrueName = "Miners";
        tempFac.subfactions.Add(tempSub.subfactionTrueName, tempSub);
        tempSub = new Subfaction();
        tempSub.subfactionTrueName = "Factory Guys";
        tempFac.subfactions.Add(tempSub.subfactionTrueName, tempSub);
        // The faction is registered in campaignMaster.factionsDict, not in this class's
        // fixedFactions or fixedSubfactions. A second call would try to add the same key again.
        Master.staticMaster.campaignMaster.factionsDict.Add(tempFac.factionTrueName, tempFac);
        Debug.Log("Finished with faction creation");
    }
    
    /// <summary>
    /// Layer numbers from 6 to 10, held as readonly ushorts.
    /// </summary>
    public static readonly ushort    
        infantryLayer = 6, 
        vehicleLayer = 7, 
        coverLayer = 8, 
        lowPriorityLayer = 9, 
        solidStateProjectileLayer = 10;
    public static readonly float
        coverMitigationChance = .75f,
        infantryBaseMoveSpeed = 150f;
    /// <summary>
    /// All the index dictionaries are public, static and mutable. They are shared across the
    /// program and filled in place by the builders above, and only indexInitialized guards against
    /// building them twice.
    /// </summary>
    public static Dictionary<string, CombatEntity>
        charactersIndex = new Dictionary<string, CombatEntity>(),
        coverObjects = new Dictionary<string, CombatEntity>();
    public static Dictionary<string, Faction>
        fixedFactions = new Dictionary<string, Faction>();
    public static Dictionary<string, Subfaction>
        fixedSubfactions = new Dictionary<string, Subfaction>();
    public static Dictionary<string, Weapon>
        weapons = new Dictionary<string, Weapon>();
    public static Dictionary<string, Armor>
        armors = new Dictionary<string, Armor>();
    public static Dictionary<string, SupportEquip>
        auxSupportGear = new Dictionary<string, SupportEquip>();
    public static Dictionary<string, Loadout>
        loadoutTemplates = new Dictionary<string, Loadout>();
    public static Dictionary<string, SquadPosition>
        squadPositionTemplates = new Dictionary<string, SquadPosition>();
    public static Dictionary<string, Squad>
        squadTemplates = new Dictionary<string, Squad>();
    public static Dictionary<string, Facility>
        facilitiesIndex = new Dictionary<string, Facility>();
    /// <summary>
    /// Public, so other code can read or reset it. FixedBuild sets it to true after its builders
    /// finish.
    /// </summary>
    public static bool
        indexInitialized = false;
}

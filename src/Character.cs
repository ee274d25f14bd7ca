/*
 * Tracks each squad's troop counts, experience and reinforcement from reserves, and sums these
 * over a whole army roster. Each Squad keeps its numbers in the troops array, which CalcTotals
 * rebuilds from the status of its positions. Initialize must run first so that troops[1] holds the
 * position count that CalcTotals copies into troops[0]. Roster.Initialize initializes every squad
 * before summing the needed count, and CheckFightingStatus and CalcReinforce both recount each
 * squad before using its numbers. Reinforcement draws from a CampaignParty's reserves and sets
 * wounded or dead positions back to active.
 */
using System.Collections.Generic;
using UnityEngine;
	[System.Serializable]
	public class Squad
	{
		#region Initialization
		public string squadName;

        public SquadStatus status = SquadStatus.Active;

		public StandardObjective primaryObjective = StandardObjective.Capture;
		
		public NamedCharacter leader = new NamedCharacter();
		
		public List<SquadPosition> positions = new List<SquadPosition>();

        #endregion

        #region Combat-related data

        public SquadXP experience = new SquadXP();

        /// <summary>
        /// The array holds three counts, not three troopers. Only Initialize sets troops[1];
        /// CalcTotals and TryReinforce derive the other two from it and from the positions.
        /// </summary>
        public short[] troops = new short[3];
        //[0] - active troops. Counts down when fighting is going on
        //[1] - needed troops. When combat is done, gets compared to [0]
        //[2] - wounded troops
        
        public ushort reinforceRequests;

        public float hpCap;
        public float hpCurrent;
        
        public float armorCap;
        public float armorCurrent;
        
        public float ammunitionCap;
        public float ammunitionCurrent;

        public byte level
        {
            get
            {
                return (byte)this.experience.level;
            }
        }

        /// <summary>
        /// Order matters: the needed count must come from the position count before CalcTotals
        /// copies it into the active count and subtracts casualties.
        /// </summary>
        public void Initialize()
        {
            Debug.Log("Squad initializing...");
            CalcRequiredTroops();
            CalcTotals();
        }
        
        /// <summary>
        /// Sets the needed count to the current number of positions. Only Initialize calls this, so
        /// positions added later are not counted until Initialize runs again.
        /// </summary>
        private void CalcRequiredTroops()
        {
            Debug.Log("Squad counting required troops");
            this.troops[1] = (short)this.positions.Count;
        }

        /// <summary>
        /// Rebuilds the active and wounded counts from scratch, so repeated calls give the same
        /// result. It starts from the needed count and subtracts one per wounded or dead position,
        /// adding each wounded one to troops[2]. Example: troops[1] = 5 with one Wounded and one
        /// Dead position gives troops[0] = 3 and troops[2] = 1.
        /// </summary>
        public void CalcTotals()
        {
            Debug.LogWarning("Assessing...");
            this.troops[0] = this.troops[1];
            this.troops[2] = 0;
            
            foreach (SquadPosition position in this.positions)
            {
                Debug.LogWarning("Iterating through all squad positions");
                if (position.trooperStatus != SquadPosition.Status.Active)
                {
                    if (position.trooperStatus == SquadPosition.Status.Wounded)
                    {
                        Debug.Log("Found wounded guy, adjusting numbers");
                        this.troops[0]--;
                        this.troops[2]++;
                    }

                    else if (position.trooperStatus == SquadPosition.Status.Dead)
                    {
                        Debug.LogWarning("Found dead guy, adjusting numbers");
                        this.troops[0]--;
                    }
                }
                Debug.LogWarning("Done with this guy, moving onto the next");
            }
            
        }

        /// <summary>
        /// Worth is active troopers times experience level, taken after a fresh recount. For 3
        /// active troopers at level 4 it returns 12.
        /// </summary>
        public short CalcExperienceWorth()
        {
            CalcTotals();
            short multiplier = this.experience.level;
            short tally =  (short)(this.troops[0] * multiplier);
            return tally;
        }

        #endregion

        #region Reinforcement-related data

        /// <summary>
        /// Counts wounded and dead together as missing and uses the stored counts without
        /// recounting. With troops[1] = 5 and troops[0] = 3 it returns 2.
        /// </summary>
        public short FindMissing()
        {
            return (short)(this.troops[1] - this.troops[0]);
        }

        private bool MayReinforce()
        {
            short active = this.troops[0];
            short needed = this.troops[1];
            
            if (active < needed)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Recounts first so that missing reflects the current position statuses. With nothing
        /// missing it returns true at once. With missing troopers but no reserves it sets SquadWipe
        /// and returns false. Otherwise it returns true whether reserves covered all of the gap or
        /// part of it. Example: six positions, two dead, reserves 5 gives missing 2,
        /// ExpendReserves(2), all six positions Active and troops[0] = 6.
        /// </summary>
        public bool TryReinforce(CampaignParty masterArmy)
        {
            Debug.LogWarning($"Reinforcing {this.squadName} with reserves from {masterArmy}");
            Debug.LogWarning($"Squad numbers before count: {this.troops[0]}, {this.troops[1]}, {this.troops[2]}");
            CalcTotals();
            Debug.LogWarning($"Squad numbers after count: {this.troops[0]}, {this.troops[1]}, {this.troops[2]}");
            short missing = FindMissing();
            if (missing >= 1)
            {
                Debug.LogWarning("At least one inactive trooper, reinforcing");
                if (MayReinforce() && masterArmy.reserves >= 1) //because if we do not need, why bother
                {
                    if (missing <= masterArmy.reserves)
                    {
                        Debug.LogWarning($"Reinforcing: Have {masterArmy.reserves} reserves and need {missing}");
                        masterArmy.ExpendReserves(missing);
                        Debug.LogWarning($"{masterArmy.reserves} remaining");
                        // Every inactive position, wounded or dead, is reset to Active; troops[2]
                        // keeps its wounded count until the next CalcTotals.
                        for (short i = 0; i < this.positions.Count; i++)
                        {
                            if (this.positions[i].trooperStatus != SquadPosition.Status.Active)
                            {
                                this.positions[i].trooperStatus = SquadPosition.Status.Active;
                            }
                        }

                        this.troops[0] = this.troops[1];
                    }
                    else if (missing > masterArmy.reserves)
                    {
                        // With fewer reserves than needed, the first replenishedTroopers inactive
                        // positions in list order are set active.
                        short replenishedTroopers = Common.FindChangedRate(missing, 1);
                        // Reserves are lowered here directly, and troops[0] is not updated in this
                        // branch; the next CalcTotals reflects the reactivated positions.
                        masterArmy.reserves -= replenishedTroopers;
                        for (short i = 0, restored = 0; i < this.positions.Count && restored < replenishedTroopers; i++)
                        {
                            if (this.positions[i].trooperStatus != SquadPosition.Status.Active)
                            {
                                this.positions[i].trooperStatus = SquadPosition.Status.Active;
                                restored++;
                            }
                        }
                    }
                    return true; //enough reinforcement
                }
                Debug.LogWarning($"No reserves remain, have {masterArmy.reserves}");
                this.status = SquadStatus.SquadWipe;
                return false;
            }
            Debug.Log($"{this.troops[0]} of {this.troops[2]} standing, reinforcement not necessary.");
            return true; //too many troops
        }

        #endregion

        #region Equipment-related thingies

        /// <summary>
        /// Checks positions in list order and stops at the first loadout carrying the flag; a squad
        /// with no positions returns false.
        /// </summary>
        public bool HasEquipmentFlag(string soughtFlag)
        {
            foreach (SquadPosition position in this.positions)
            {
                if (position.trooperLoadout.HasFlag(soughtFlag))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion
        
        #region Enums and MISC
        
        public enum SquadStatus
        {
            Active,
            Survivors, //no reinforcament, battle is almost lost
            SquadWipe, //battle lost
        }

		public enum StandardObjective
		{
			HuntSoft,
			HuntHard,
			Escort,
			Capture,
			Hold,
			Resupply,
			Player
		}

        public Squad()
        {
            
        }

        /// <summary>
        /// Copies the objective, status, name, cloned positions and the three troop counts. Leader,
        /// experience, reinforceRequests and the hp, armor and ammunition values keep their
        /// defaults in the copy.
        /// </summary>
        public Squad(Squad origin)
        {
            this.primaryObjective = origin.primaryObjective;
            this.status = origin.status;
            this.squadName = origin.squadName;
            foreach (SquadPosition position in origin.positions)
            {
                this.positions.Add(position.Clone());
            }
            this.troops[0] = origin.troops[0];
            this.troops[1] = origin.troops[1];
            this.troops[2] = origin.troops[2];
        }

        public Squad Clone()
        {
            return new Squad(this);
        }
        #endregion

		

	}



	[System.Serializable]
	public class SquadPosition
	{
		public Status trooperStatus; //color shows this
		public string positionName;

		public Loadout trooperLoadout;

		public enum Status
		{
			Active,
			Wounded,
			Dead
		}

        public SquadPosition()
        {
            
        }

        /// <summary>
        /// Loadout is a class, so the copy refers to the same Loadout object as the origin and gear
        /// changes show in both positions.
        /// </summary>
        public SquadPosition(SquadPosition origin)
        {
            this.trooperStatus = origin.trooperStatus;
            this.positionName = origin.positionName;
            this.trooperLoadout = origin.trooperLoadout;
        }

        public SquadPosition Clone()
        {
            return new SquadPosition(this);
        }
        
        
    }



	[System.Serializable]
	public class Roster
	{
		public List<Squad> squadsList = new List<Squad>();
		public enum ArmyStatus
		{
			Active, //time for battle
			Losses, //significant losses, but not at a point of emergency
			Destroyed //lost, disband
		}

		public ArmyStatus armyStatus;

		public string ownerFactionRef;

		public short[] reserves = new short[]{10, 0};
		
		//[0] - overall people in the reserve
		//[1] - available for service oncoming

		//this figure is for the entire army, counted up from squads
		public short idealTroops;
		public short activeTroops;

        /// <summary>
        /// The needed force count is summed after the squads initialize, so it counts their
        /// positions.
        /// </summary>
        public void Initialize()
		{
			for (short i = 0; i < this.squadsList.Count; i++)
			{
				this.squadsList[i].Initialize();
			}
			CalcNeededForceCount();

		}
		
		/// <summary>
		/// Sums each squad's stored troops[1] without reinitializing, so the total reflects
		/// position counts as of each squad's last Initialize.
		/// </summary>
		public short CalcNeededForceCount()
		{
		    this.idealTroops = 0;
		    foreach (Squad squad in this.squadsList)
		    {
		        this.idealTroops += squad.troops[1];
		    }
		    return this.idealTroops;
		}
		/// <summary>
		/// Recounts each squad through CalcTotals before summing, so the result follows current
		/// position statuses.
		/// </summary>
		public short CalcActiveTroops()
		{
            this.activeTroops = 0;
            foreach (Squad squad in this.squadsList)
		    {
		        squad.CalcTotals();
                this.activeTroops += squad.troops[0];
		    }
		    return this.activeTroops;
		}
		
		/// <summary>
		/// Zero active troops is tested first and means Destroyed. Otherwise the active share
		/// decides: 20 active of 40 needed is 0.5, giving Losses; 30 of 40 is 0.75, giving Active.
		/// </summary>
		public void CheckFightingStatus()
		{
			short active = CalcActiveTroops();
			short needed = CalcNeededForceCount();

			float percent = (float)active / (float)needed;
			if (this.activeTroops == 0)
			{
				this.armyStatus = ArmyStatus.Destroyed;
				return;
			}
			
			if (percent <= 0.50F)
			{
				this.armyStatus = ArmyStatus.Losses;
				return;
			}
			
			if (percent >= 0.51F)
			{
				this.armyStatus = ArmyStatus.Active;
			}		
		}
		
		/// <summary>
		/// Squads draw on the shared party in list order, so earlier squads are served first when
		/// reserves run short. A squad that finds no reserves left sets itself to SquadWipe.
		/// </summary>
		public void CalcReinforce(CampaignParty partyIn)
		{
			for (short i = 0; i < this.squadsList.Count; i++)
			{
				this.squadsList[i].TryReinforce(partyIn);
			}
		}

        /// <summary>
        /// Every squad receives the full amount; the xp is not divided among them.
        /// </summary>
        public void GrantXP(short xp)
        {
            foreach (Squad squad in this.squadsList)
            {
                squad.experience.AddXP(xp);
            }
        }

	}

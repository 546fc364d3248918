/*
 * Drives one computer-controlled player by turning analysis of the level into cursor, mode and
 * build commands on an ActionQueue. On each Update, the analyzer and the group targets are
 * refreshed first, and then calculateNextAction runs a rotating list of state handlers. The
 * rotation stops at the first handler that queues any action, and the next call resumes after it.
 * The handlers share a per-call budget (unassignedResources) and a mine reserve, so a handler sees
 * only what earlier handlers in the same call left unspent. A separate rule-based routine,
 * createActionOldAI, works from a building queue and from the level's raw resource count instead.
 * ActivityHelper, GroupInformation and PlayersGroup are small helpers that rank unit activity and
 * carry per-group analysis data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using GameState;
using Utilities;
using RTSGameParameter;
using PathFinder;

namespace AI
{
	public class AIPlayer
	{
		#region Fields

		/// <summary>
		/// Taken from the static counter numberOfNextAI, so instances are numbered 1, 2, 3… in
		/// order of construction.
		/// </summary>
		private int numberOfAI;
		private PlayerIndex playerIndex;
		private GameState.Game game;
		private ActionQueue actionQueue;
		private LevelAnalyzer analyzer;
		private Heuristics heuristics;
		/// <summary>
		/// Keyed by own group number; Heuristics.RecalculateTargets updates it by ref before each
		/// decision, and handleGroupLevelAttack overwrites entries with chosen targets.
		/// </summary>
		private Dictionary<int, Target> groupTargets;
		/// <summary>
		/// Work list used only by createActionOldAI; its head is always dequeued on the next pass,
		/// whether or not it could be built.
		/// </summary>
		private Queue<EntityType> buildingsQueue;
		/// <summary>
		/// Set only by defendBase to the owner of the first invading unit; calculateTargetPlayer
		/// prefers it as the next war target while that player is still in the game.
		/// </summary>
		private PlayerIndex? playerLastAttackedMe = null;
		private PlayerIndex? playerAtWarWith = null;

		//Staten
		private int state = 0;
		/// <summary>
		/// Index of the handler that calculateNextAction starts from; it wraps to 0 after the last
		/// entry.
		/// </summary>
		private List<StateHandler> stateHandlers;
		private delegate void StateHandler();
		/// <summary>
		/// Shared by every AIPlayer instance, so numbering continues across games within the same
		/// process.
		/// </summary>
		private static int numberOfNextAI = 1;
		/// <summary>
		/// Spendable budget for the current calculateNextAction call, reset from the level's
		/// resources on each call; handlers subtract what they commit to.
		/// </summary>
		private float unassignedResources;
		/// <summary>
		/// Amount held back for a mine while saveResourcesForMine is set; handleBuildingOfMine
		/// returns it to unassignedResources before deciding again.
		/// </summary>
		private float reservedResources;
		/// <summary>
		/// Persists between calls, so the next calculateNextAction holds back up to one mine's cost
		/// before any handler runs.
		/// </summary>
		private bool saveResourcesForMine = false;

		/// <summary>
		/// Upper limit on units ordered in one pass of buildAUnitAndBuildingIfNecessary.
		/// </summary>
		private const int unitProductionCount = 5;
		/// <summary>
		/// Upper limit on units ordered per production group in one massProduceUnits pass.
		/// </summary>
		private const int massProduceUnitCount = 10;

		#endregion

		#region Constructor

		//Eine AIPlayer-Instanz gehört zu einem menschlichen oder Computer-Spieler.
		public AIPlayer(PlayerIndex playerIndex, GameState.Game game, GameTime gameTime)
		{
			numberOfAI = numberOfNextAI++;
			this.playerIndex = playerIndex;
			this.game = game;
			actionQueue = new ActionQueue();
			buildingsQueue = new Queue<EntityType>();

			// The analyzer is obtained through a static GetInstance call rather than constructed
			// per player; Heuristics below is created for this player only.
			analyzer = LevelAnalyzer.GetInstance(game, gameTime);
			heuristics = new Heuristics(playerIndex, game, gameTime);
			groupTargets = new Dictionary<int, Target>();
			playerAtWarWith = game.Level.AIFirstTarget;

			// Must run before the first calculateNextAction, which indexes stateHandlers directly.
			initStateHandlers();

			// The initial 2000 wait means nothing else is dequeued before the first decisions,
			// assuming the queue processes entries in order.
			actionQueue.EnqueueWait(2000);
			// Seeds the old AI's building queue with a mine; the state-handler path does not read
			// buildingsQueue.
			buildingsQueue.Enqueue(EntityType.Mine);
		}

		#endregion

		#region Zustände und Zustandsbehandlung

		private void initStateHandlers()
		{
			// Thirteen handlers in fixed order; buildAUnitAndBuildingIfNecessary is listed twice,
			// so it gets two chances per full rotation, and the mine handler runs directly before
			// the sacrifice check that reads its reservation.
			stateHandlers = new List<StateHandler>();

			stateHandlers.Add(this.handleBuildingOfMine);
			stateHandlers.Add(this.handleEmergencySacrifice);
			stateHandlers.Add(this.buildAUnitAndBuildingIfNecessary);
			stateHandlers.Add(this.handleAttackAndDefense);
			stateHandlers.Add(this.buildAUnitAndBuildingIfNecessary);
			stateHandlers.Add(this.buildTower);
			stateHandlers.Add(this.freeProductionBuildings);
			stateHandlers.Add(this.constructBuildingsIfOtherHaveMore);
			stateHandlers.Add(this.massProduceUnits);
			stateHandlers.Add(this.massProduceBarracks);
			stateHandlers.Add(this.massProduceArchery);
			stateHandlers.Add(this.massProduceStable);
			stateHandlers.Add(this.massProduceTower);
		}

		//Bewege den Cursor zur Position und gib den Bau des Gebäudes in Auftrag.
		private void buildBuilding(Vector2 pos, EntityType type)
		{
			// The cursor has to be positioned before entering build mode and choosing the type,
			// because EnqueueBuild places whatever is selected at the cursor.
			ActionQueue.EnqueueMoveCursor(pos.X, pos.Y);
			ActionQueue.EnqueueBuildMode();
			ActionQueue.EnqueueChangeBuilding(type);
			ActionQueue.EnqueueBuild();
		}

		//Baue eine Mine, falls nötig.
		private void handleBuildingOfMine()
		{
			// Releases last decision's reservation first, so the mine decision is always made with
			// the full current budget.
			unassignedResources += reservedResources;
			reservedResources = 0;
			saveResourcesForMine = false;

			bool underAttack = analyzer.UnitsInForeignInfluenceArea(playerIndex).Count > 0;

			// No mine is started while enemy units are inside own influence area, even if a spot
			// exists.
			Vector2? position = heuristics.BestPlaceForMine();
			if (position.HasValue && !underAttack)
			{
				if (GameParameter.Get.EntityCost(EntityType.Mine) <= unassignedResources)
				{
					// The cost is deducted before the build is queued, so later handlers in the
					// same call cannot spend it again.
					unassignedResources -= GameParameter.Get.EntityCost(EntityType.Mine);
					buildBuilding(position.GetValueOrDefault(), EntityType.Mine);
				}
				else
				{
					// Not enough money: the entire remaining budget moves into the reserve, which
					// leaves later handlers with 0 this call and sets up handleEmergencySacrifice
					// to consider selling a building.
					saveResourcesForMine = true;
					reservedResources = unassignedResources;
					unassignedResources = 0;
				}
			}
		}

		//Notopfer: Opfere ein Gebäude (außer Minen), falls die Basis von einer Übermacht angegriffen wird
		//oder die Ressourcen für eine Mine bzw. für neue Einheiten fehlen.
		private void handleEmergencySacrifice()
		{
			bool underAttack = analyzer.UnitsInForeignInfluenceArea(playerIndex).Count > 0;
			// Three conditions must hold for an emergency: enemies inside own area, more
			// approaching enemy units than own units, and under 300 spendable resources.
			bool emergencySacrifice = underAttack &&
				analyzer.ApprochingEnemyUnitsCount(playerIndex) > analyzer.TotalUnitCount(playerIndex) &&
				unassignedResources < 300.0f;
			// Shortage means either saving for a mine with reserve plus budget below 500, or
			// having no units at all with under 300 resources.
			bool shortOfResources = (saveResourcesForMine && (reservedResources + unassignedResources) < 500) ||
				(analyzer.TotalUnitCount(playerIndex) == 0 && unassignedResources < 300);
			if (!emergencySacrifice && !shortOfResources) { return; }

			List<Building> noMineBuildings = new List<Building>();
			foreach (Building building in game.Level.Buildings[playerIndex])
			{
				// Mines and any building below 80% of its maximum health are never offered for
				// sacrifice.
				if (building.Type != EntityType.Mine && building.Health >= 0.8f * building.HealthMax)
				{
					// In a pure shortage the last building of a type is kept; only types with more
					// than one instance are candidates, e.g. with two Barracks and one Stable only
					// the Barracks qualify.
					if (emergencySacrifice || analyzer.EntityCount(playerIndex, building.Type) > 1)
					{
						noMineBuildings.Add(building);
					}
				}
			}
			if (noMineBuildings.Count == 0) { return; }

			// Random.Next's upper bound is exclusive, so every candidate index from 0 to Count-1
			// can be chosen.
			Building toSacrify = noMineBuildings[heuristics.Random.Next(0, noMineBuildings.Count)];
			ActionQueue.EnqueueMoveCursor(toSacrify.CenterPosition.X, toSacrify.CenterPosition.Y);
			ActionQueue.EnqueueSacrificeEntity();
		}

		//Bestimme welche Einheit als nächstes Produziert werden soll, und ob dafür noch ein Gebäude nötig ist.
		//Falls das nötige Gebäude nicht konstruiert werden kann, produziere wenigstens eine der anderen Einheiten.
		private void buildAUnitAndBuildingIfNecessary()
		{
			EntityType unitType = heuristics.BestNextUnit();

			// No group value means there is no suitable group yet, so the production building for
			// this unit type is considered first.
			int? bestGroup = heuristics.BestGroupForNewUnit(unitType);
			if (!bestGroup.HasValue)
			{
				// Skips the building if one of this type is already under construction, so
				// repeated calls do not stack identical orders.
				if (analyzer.EntityConstructionCount(playerIndex, EntityTypeHelper.TheHouseOfTheUnit(unitType)) == 0)
				{
					EntityType building = EntityTypeHelper.TheHouseOfTheUnit(unitType);
					Vector2? position = heuristics.BestPlaceForBuilding(building, false);
					if (position.HasValue && GameParameter.Get.EntityCost(building) <= unassignedResources)
					{
						buildBuilding(position.GetValueOrDefault(), building);
						unassignedResources -= GameParameter.Get.EntityCost(building);

						// Units are queued right after the building order, within the same budget;
						// the loop stops at the first unaffordable unit.
						ActionQueue.EnqueueArmyMode();
						for (int n = 0; n < unitProductionCount; ++n)
						{
							if (GameParameter.Get.EntityCost(unitType) <= unassignedResources)
							{
								unassignedResources -= GameParameter.Get.EntityCost(unitType);
								ActionQueue.EnqueueBuild();
							}
							else { break; }
						}
					}
				}
			}
			else //Es gibt schon ein solches Haus
			{
				// Looks up the group by the number the heuristics chose; units are ordered only if
				// that group exists and has a building.
				Group factory = game.Player[playerIndex].GroupManager.GroupEntries[bestGroup.GetValueOrDefault(0)];
				if (factory != null && factory.Building != null)
				{
					// Army mode and the group switch are queued once, and only if at least one
					// unit is affordable, so nothing is queued when the budget is short. For
					// example, with a unit cost of 100 and 350 available, three builds are queued
					// and 50 remains.
					bool choosedGroup = false;
					for (int n = 0; n < unitProductionCount; ++n)
					{
						if (GameParameter.Get.EntityCost(unitType) <= unassignedResources)
						{
							if (!choosedGroup)
							{
								ActionQueue.EnqueueArmyMode();
								ActionQueue.EnqueueChangeGroup(bestGroup.GetValueOrDefault(0));
								choosedGroup = true;
							}
							unassignedResources -= GameParameter.Get.EntityCost(unitType);
							ActionQueue.EnqueueBuild();
						}
					}
				}
			}
		}

		//Sofern möglich, starte eine Angriff oder Verteidigung.
		//Im ersten Teil (defendBase) wird ein Angriff auf die eigene Basis, im zweiten Teil (handleAttack) ein Angriff auf einen Gegner behanldelt.
		private bool defendBase()
		{
			// Targets only the first invader found; every group with at least one unit is sent to
			// that one position.
			List<Unit> invaders = analyzer.UnitsInForeignInfluenceArea(playerIndex);
			if (invaders.Count > 0)
			{
				ActionQueue.EnqueueArmyMode();
				ActionQueue.EnqueueMoveCursor(invaders[0].Position.X, invaders[0].Position.Y);
				foreach (KeyValuePair<int, GroupInformation> group in analyzer.GroupInfo[playerIndex])
				{
					if (group.Value.UnitCount > 0)
					{
						ActionQueue.EnqueueChangeGroup(group.Key);
						ActionQueue.EnqueueSetTarget();
					}
				}
				playerLastAttackedMe = invaders[0].PlayerIndex;
				// Clearing the war target makes the next calculateTargetPlayer pick the attacker
				// recorded above.
				playerAtWarWith = null;
				return true;
			}
			return false;
		}

		private void handleAttack()
		{
			//Finde Ziel
			calculateTargetPlayer();
			// Attacks when own attack value beats the target's defence value, or unconditionally
			// once it exceeds 15.
			if (heuristics.TotalAttackValue(playerIndex) > heuristics.TotalDefenseValue(playerAtWarWith.GetValueOrDefault())
				|| heuristics.TotalAttackValue(playerIndex) > 15)
			{
				// The target is the enemy building closest to own base center; nothing is queued
				// if that player has no building.
				Building building = analyzer.NearestBuildingFormPlayerToPosition(playerAtWarWith.GetValueOrDefault(),
					analyzer.BaseCenter(playerIndex));
				if (building == null) { return; }
				Vector2 position = building.CenterPosition;

				ActionQueue.EnqueueArmyMode();
				ActionQueue.EnqueueMoveCursor(position.X, position.Y);
				foreach (KeyValuePair<int, GroupInformation> group in analyzer.GroupInfo[playerIndex])
				{
					if (group.Value.UnitCount > 0)
					{
						ActionQueue.EnqueueChangeGroup(group.Key);
						ActionQueue.EnqueueSetTarget();
					}
				}
			}
		}

		//Baue einen Turm, sofern genug Ressourcen für zwei Türme vorhanden sind.
		private void buildTower()
		{
			// Requires the price of two towers but spends only one, so at least one tower's worth
			// stays in the budget.
			if (GameParameter.Get.EntityCost(EntityType.Tower) * 2 <= unassignedResources)
			{
				// This local playerIndex shadows the field and names the enemy the tower should
				// face: the last attacker if known, else the most dangerous enemy.
				PlayerIndex playerIndex = playerLastAttackedMe ?? heuristics.MostDangerousEnemyPlayer();
				unassignedResources -= GameParameter.Get.EntityCost(EntityType.Tower);
				Vector2? place = null;
				// Random.Next(1, 5) yields 1 to 4, so a tower facing the enemy is chosen 1 time in
				// 4, the true variant of BestPlaceForBuilding 2 times in 4, and the false variant
				// 1 time in 4.
				switch (heuristics.Random.Next(1, 5))
				{
				case 1:
					place = heuristics.BestPlaceForTower(playerIndex);
					break;
				case 2:
				case 3:
					place = heuristics.BestPlaceForBuilding(EntityType.Tower, true);
					break;
				case 4:
					place = heuristics.BestPlaceForBuilding(EntityType.Tower, false);
					break;
				}

				if (place.HasValue)
				{
					buildBuilding(place.GetValueOrDefault(), EntityType.Tower);
				}
			}
		}

		//Produziere bei großem Ressourcenüberschuss Einheiten in allen Gruppen mit Gebäude.
		private void massProduceUnits()
		{
			// Runs only with at least 3000 spendable; each group that has a building gets up to
			// massProduceUnitCount units of its own Type while money lasts.
			if (unassignedResources >= 3000)
			{
				ActionQueue.EnqueueArmyMode();
				foreach (KeyValuePair<int, GroupInformation> group in analyzer.GroupInfo[playerIndex])
				{
					if (group.Value.IsThereABuilding)
					{
						ActionQueue.EnqueueChangeGroup(group.Key);
						// There is no break here, so every remaining iteration re-checks the cost;
						// with a fixed cost this just stops queuing once the money runs out.
						for (int i = 0; i < massProduceUnitCount; ++i)
						{
							if (GameParameter.Get.EntityCost(group.Value.Type) <= unassignedResources)
							{
								unassignedResources -= GameParameter.Get.EntityCost(group.Value.Type);
								ActionQueue.EnqueueBuild();
							}
						}
					}
				}
			}
		}

		//Baue ein bestimmtes Gebäude, falls genug Ressourcen vorhanden sind.
		private void buildProductionBuilding(EntityType type)
		{
			// The cost is subtracted before a place is searched, so the amount is taken from this
			// call's budget even when no place is found.
			if (GameParameter.Get.EntityCost(type) <= unassignedResources)
			{
				unassignedResources -= GameParameter.Get.EntityCost(type);
				Vector2? place = heuristics.BestPlaceForBuilding(type, false);
				if (place.HasValue)
				{
					buildBuilding(place.GetValueOrDefault(), type);
				}
			}
		}
		private void massProduceBarracks()
		{
			// The four massProduce handlers only act above 10000 spendable, and each adds at most
			// one building per call.
			if (unassignedResources >= 10000)
			{
				buildProductionBuilding(EntityType.Barracks);
			}
		}

		private void massProduceArchery()
		{
			if (unassignedResources >= 10000)
			{
				buildProductionBuilding(EntityType.Archery);
			}
		}

		private void massProduceStable()
		{
			if (unassignedResources >= 10000)
			{
				buildProductionBuilding(EntityType.Stable);
			}
		}

		private void massProduceTower()
		{
			if (unassignedResources >= 10000)
			{
				// buildTower still applies its own check of twice the tower cost.
				buildTower();
			}
		}

		//Falls ein Produktionsgebäude überfüllt ist, schicke seine Gruppe 
		//an einen zufälligen Platz in der eigenen Basis.
		private void freeProductionBuildings()
		{
			foreach (var group in analyzer.GroupInfo[playerIndex])
			{
				// Only crowded groups that own a production building are moved, so newly produced
				// units have room at the building.
				if (group.Value.IsThereABuilding && group.Value.IsCrowded)
				{
					// Army mode is queued even when no free place is found, which counts as an
					// action and ends the handler rotation for this call.
					ActionQueue.EnqueueArmyMode();
					Vector2? pos = heuristics.RandomPlaceInMyBase();
					if (pos.HasValue)
					{
						Vector2 position = pos.GetValueOrDefault();
						ActionQueue.EnqueueMoveCursor(position.X, position.Y);
						ActionQueue.EnqueueChangeGroup(group.Key);
						ActionQueue.EnqueueSetTarget();
					}
				}
			}
		}

		//Falls die Gegner im Mittel mehr Gebäude eines Typs besitzen als der AIPlayer selbst, 
		//so versuche die Zahl anzugleichen.
		private void constructBuildingsIfOtherHaveMore()
		{
			// Compares own count with the enemies' mean per production building type; e.g. a mean
			// of 1.5 Stables against one own Stable triggers one more, if affordable.
			foreach (EntityType entityType in EntityTypeHelper.GetProductionBuildingsList())
			{
				if (analyzer.MeanEnemyEntityCount(playerIndex, entityType) > analyzer.EntityCount(playerIndex, entityType))
				{
					buildProductionBuilding(entityType);
				}
			}
		}

		#region TargetFinding
		private void handleAttackAndDefense()
		{
			handleGroupLevelAttack();
		}
		private void handleGroupLevelAttack()
		{
			// After this call playerAtWarWith always holds a value, since MostDangerousEnemyPlayer
			// returns a non-nullable PlayerIndex; the .Value reads below rely on that.
			calculateTargetPlayer();

			List<int> attackGroups = new List<int>();
			foreach (KeyValuePair<int, Target> pair in groupTargets) {
				attackGroups.Add(pair.Key);
			}
			if (attackGroups.Count > 0)
			{
				// Same threshold as handleAttack: own attack value above the enemy's defence
				// value, or above 15.
				bool attack = (heuristics.TotalAttackValue(playerIndex) > heuristics.TotalDefenseValue(playerAtWarWith.Value) 
					|| heuristics.TotalAttackValue(playerIndex) > 15);
				Target defenceTarget = null, attackTarget = null;
				// Targets are handed out in list order; the out parameter gives an optional
				// defence target used for groups left over afterwards.
				List<Target> targets = heuristics.calculateAllTargetsAgainst(playerAtWarWith.Value, attack, out defenceTarget);
				if (targets.Count > 0) { attackTarget = targets[0]; }
				while (targets.Count > 0 && attackGroups.Count > 0)
				{
					Target currentTarget = targets[0];
					targets.RemoveAt(0);
					// A null result means no suitable force for this target; its groups stay
					// available for later targets.
					List<int> attackForce = heuristics.FindAttackForce(attackGroups, currentTarget);
					if (attackForce != null)
					{
						foreach (int group in attackForce) {
							groupTargets[group] = currentTarget;
							attackGroups.Remove(group);
						}
					}
				}
				// Leftover groups defend if a defence target exists; they join the first attack
				// target only when attacking is allowed.
				if (defenceTarget != null && attackGroups.Count > 0)
				{
					foreach (int group in attackGroups) {
						groupTargets[group] = defenceTarget;
					}
				}
				else if (attackTarget != null && attack == true && attackGroups.Count > 0)
				{
					foreach (int group in attackGroups) {
						groupTargets[group] = attackTarget;
					}
				}
			}

			letAllGroupsWithTargetAttack();
		}

		private void letAllGroupsWithTargetAttack()
		{
			List<int> groupsInAction = new List<int>();
			List<Target> targetsInAction = new List<Target>();
			GroupInformation groupInfo;
			// Only entries whose target is a real target are collected; IsNoTarget entries keep
			// their groups idle.
			foreach (KeyValuePair<int, Target> pair in groupTargets)
			{
				groupInfo = analyzer.GroupInfo[playerIndex][pair.Key];
				if (!pair.Value.IsNoTarget) {
					groupsInAction.Add(pair.Key);
					targetsInAction.Add(pair.Value);
				}
			}

			Target currTarget;
			Utilities.Position atkPos;
			// Groups are batched by target: the cursor is moved once per distinct target, then
			// every group sharing that target (by ==) is switched to and given the order.
			while (groupsInAction.Count > 0) {
				currTarget = targetsInAction[0];
				if (currTarget.BuildingToAttack != null) {
					ActionQueue.EnqueueMoveCursor(currTarget.BuildingToAttack.CenterPosition.X,
						currTarget.BuildingToAttack.CenterPosition.Y);
				}
				else {
					// For a unit target the cursor goes to where the enemy group is heading; if
					// that is null, it goes to the group's current center.
					atkPos = analyzer.GroupInfo[currTarget.PlayerIndex.Value][currTarget.Group].UnitTarget;
					if (atkPos == null) {
						atkPos = analyzer.GroupInfo[currTarget.PlayerIndex.Value][currTarget.Group].GroupCenter;
					}
					ActionQueue.EnqueueMoveCursor(atkPos.X, atkPos.Y);
				}
				for (int i = 0; i < groupsInAction.Count; ) {
					if (targetsInAction[i] == currTarget) {
						ActionQueue.EnqueueChangeGroup(groupsInAction[i]);
						ActionQueue.EnqueueSetTarget();
						groupsInAction.RemoveAt(i);
						targetsInAction.RemoveAt(i);
					}
					else { ++i; }
				}
			}
		}

		private void calculateTargetPlayer()
		{
			// A war target whose game is over is dropped before a new one is chosen.
			if (playerAtWarWith.HasValue && game.Level.GameOver[playerAtWarWith.Value]) {
				playerAtWarWith = null;
			}
			if (!playerAtWarWith.HasValue) {
				// The last attacker is preferred; otherwise the heuristics' most dangerous enemy
				// becomes the war target.
				if (playerLastAttackedMe != null && !game.Level.GameOver[playerLastAttackedMe.Value]) {
					playerAtWarWith = playerLastAttackedMe.Value;
				}
				else {
					playerAtWarWith = heuristics.MostDangerousEnemyPlayer();
				}
			}
		}
		#endregion

		#region OldAI
		//Berechnet die nächste(n) Aktion(en) der Spieler.
		public void createActionOldAI(GameTime gameTime)
		{
			float radiusOfBase = 0;
			Vector2 baseCenter = analyzer.BaseCenter(this.playerIndex);
			radiusOfBase = analyzer.BaseRadius(this.playerIndex);

			//1.Überprüfung: nötige Reperaturen
			Vector2 toRepair = this.findBuildingToRepair();

			//2.Überprüfung: Baue das nächste Gebäude aus der Warteschlange
			if (this.buildingsQueue.Count > 0)
			{
				// A building's place is searched by type; an X of -1 from the find helpers means
				// no place was found.
				EntityType type = this.buildingsQueue.Peek();
				Vector2 place;
				//Position je nach Gebäudetyp bestimmen
				if (type == EntityType.Mine) place = this.findPosMine();
				else if (type == EntityType.Tower) place = this.findPosTower();
				else place = this.findPos(type);

				//prüfen ob bau möglich
				if (place.X != -1 && game.Level.Resources[this.playerIndex] >= GameParameter.Get.EntityCost(type))
				{
					//Bewegen des Cursors zur Position und hinzufgen zur Queue
					ActionQueue.EnqueueMoveCursor(place.X, place.Y);
					ActionQueue.EnqueueBuildMode();
					ActionQueue.EnqueueChangeBuilding(type);
					ActionQueue.EnqueueBuild();
					this.buildingsQueue.Dequeue();
				}
				else
				{
					// The failed entry is discarded rather than retried; the cursor is moved to
					// base center instead.
					this.buildingsQueue.Dequeue();
					ActionQueue.EnqueueMoveCursor(baseCenter.X, baseCenter.Y);
				}
			}


			//3.Überprüfung: Sind Produzierende Gebäude da falls nicht Produzieren diese in Auftrag geben
			if (this.buildingsQueue.Count == 0)
			{
				// Without a mine, up to three towers and a first Barracks are queued.
				if (this.analyzer.EntityCount(this.playerIndex, EntityType.Mine) == 0)
				{
					if (this.analyzer.EntityCount(this.playerIndex, EntityType.Tower) < 3)
					{
						this.buildingsQueue.Enqueue(EntityType.Tower);
					}
					if (this.analyzer.EntityCount(this.playerIndex, EntityType.Barracks) == 0)
					{
						this.buildingsQueue.Enqueue(EntityType.Barracks);
					}
				}

				if (this.analyzer.EntityCount(this.playerIndex, EntityType.Mine) > 0)
				{
					if (this.analyzer.EntityCount(this.playerIndex, EntityType.Barracks) == 0)
					{
						this.buildingsQueue.Enqueue(EntityType.Barracks);
					}
					if (this.analyzer.EntityCount(this.playerIndex, EntityType.Stable) == 0)
					{
						this.buildingsQueue.Enqueue(EntityType.Stable);
					}
					if (this.analyzer.EntityCount(this.playerIndex, EntityType.Archery) == 0)
					{
						this.buildingsQueue.Enqueue(EntityType.Archery);
					}
					// Allows one tower per 100 influence fields beyond 400, using integer
					// division; e.g. 900 fields give 9 - 4 = 5 towers, and under 500 fields no
					// tower is added.
					if (this.analyzer.EntityCount(this.playerIndex, EntityType.Tower) < this.analyzer.InfluenceAreaCount(this.playerIndex) / 100 - 4)
					{
						this.buildingsQueue.Enqueue(EntityType.Tower);
					}
					if (this.buildingsQueue.Count > 0)
						Console.WriteLine("construimos ciudad");
				}
			}

			//4.Überprüfung: Sind genügend Einheiten da falls nicht Produzieren diese in Auftrag geben
			if (this.game.Level.Resources[this.playerIndex] > 1000 && this.buildingsQueue.Count == 0)
			{
				//ermittle die Einflussbereiche der Gegner und des aktuellen Spielers
				int areaOne = analyzer.InfluenceAreaCount(PlayerIndex.One);
				int areaTwo = analyzer.InfluenceAreaCount(PlayerIndex.Two);
				int areaThree = analyzer.InfluenceAreaCount(PlayerIndex.Three);
				int areaFour = analyzer.InfluenceAreaCount(PlayerIndex.Four);
				int ownArea = analyzer.InfluenceAreaCount(this.playerIndex);
				int numberOfUnitTypes = 0;
				if (analyzer.EntityCount(playerIndex, EntityType.Stable) != 0) numberOfUnitTypes++;
				if (analyzer.EntityCount(playerIndex, EntityType.Archery) != 0) numberOfUnitTypes++;
				if (analyzer.EntityCount(playerIndex, EntityType.Barracks) != 0) numberOfUnitTypes++;

				for (int i = 0; i < numberOfUnitTypes; i++)
				{//schicke alle Armeen zur Basis des gewählten Gegners

					// A new target base is picked only if no player has a larger area than this
					// one. Because count stays 0, the test amounts to an area above 0 that differs
					// from ownArea, and the last match from One to Four wins; e.g. own 500, Two
					// 300, Three 0, Four 200 gives Four.
					if (areaOne <= ownArea && areaTwo <= ownArea && areaThree <= ownArea && areaFour <= ownArea)
					{
						int count = 0;
						PlayerIndex best = PlayerIndex.One;
						if (areaOne != ownArea && count < areaOne)
							best = PlayerIndex.One;
						if (areaTwo != ownArea && count < areaTwo)
							best = PlayerIndex.Two;
						if (areaThree != ownArea && count < areaThree)
							best = PlayerIndex.Three;
						if (areaFour != ownArea && count < areaFour)
							best = PlayerIndex.Four;
						baseCenter = analyzer.BaseCenter(best);
						radiusOfBase = analyzer.BaseRadius(best);
					}
					ActionQueue.EnqueueMoveCursor(baseCenter.X, baseCenter.Y);
					// Groups are numbered from 1 here. The first numberOfUnitTypes groups are used,
					// whichever building types they hold.
					ActionQueue.EnqueueChangeGroup(i + 1);
					ActionQueue.EnqueueArmyMode();
					ActionQueue.EnqueueSetTarget();

					//Produziere Einheiten in der jeweiligen Gruppe
					ActionQueue.EnqueueBuild();
					ActionQueue.EnqueueBuild();
					ActionQueue.EnqueueBuild();
					ActionQueue.EnqueueBuild();
					ActionQueue.EnqueueBuild();
					ActionQueue.EnqueueBuild();
				}

				if (numberOfUnitTypes == 0)
					ActionQueue.EnqueueMoveCursor(baseCenter.X, baseCenter.Y);
			}
			else ActionQueue.EnqueueMoveCursor(baseCenter.X, baseCenter.Y);

			//5.Überprüfung: falls zu viele Rohstoffe sind, baue eine Inpfluencequelle
			if (this.game.Level.Resources[this.playerIndex] > 1500 && this.buildingsQueue.Count == 0)
			{
				this.buildingsQueue.Enqueue(EntityType.Mine);

				//falls gegner größere Influence hat versuche auszugleichen
				int areaOne = analyzer.InfluenceAreaCount(PlayerIndex.One);
				int areaTwo = analyzer.InfluenceAreaCount(PlayerIndex.Two);
				int areaThree = analyzer.InfluenceAreaCount(PlayerIndex.Three);
				int areaFour = analyzer.InfluenceAreaCount(PlayerIndex.Four);
				int ownArea = analyzer.InfluenceAreaCount(this.playerIndex);

				if (areaOne > ownArea || areaTwo > ownArea || areaThree > ownArea || areaFour > ownArea)
				{
					this.buildingsQueue.Enqueue(EntityType.Tower);
				}
				else if (this.game.Level.Resources[this.playerIndex] > 2500)
				{
					this.buildingsQueue.Enqueue(EntityType.Tower);
				}
			}

			//6.Überprüfung: falls die AI keine Mine hat bau eine
			if (this.analyzer.EntityCount(this.playerIndex, EntityType.Mine) == 0 && this.buildingsQueue.Count == 0)
			{
				this.buildingsQueue.Enqueue(EntityType.Mine);
			}


			//7.Überpürfung: repariere das Gebäude falls nötig
			if (!(toRepair.X == -1))
			{
				int numberOfUnitTypes = 0;
				if (analyzer.EntityCount(playerIndex, EntityType.Stable) != 0) numberOfUnitTypes++;
				if (analyzer.EntityCount(playerIndex, EntityType.Archery) != 0) numberOfUnitTypes++;
				if (analyzer.EntityCount(playerIndex, EntityType.Barracks) != 0) numberOfUnitTypes++;

				// Each of the first numberOfUnitTypes groups is sent to the damaged building's
				// position.
				for (int i = 0; i < numberOfUnitTypes; i++)
				{
					ActionQueue.EnqueueMoveCursor(toRepair.X, toRepair.Y);
					ActionQueue.EnqueueChangeGroup(i + 1);
					ActionQueue.EnqueueArmyMode();
					ActionQueue.EnqueueSetTarget();
				}
			}
		}

		//Bestimmt einen Turmplatz gegen den gefährlichsten Gegner
		public Vector2 findPosTower()
		{
			// Each of these three helpers maps a missing position to (-1, -1), the sentinel that
			// createActionOldAI tests via X.
			return heuristics.BestPlaceForTower(heuristics.MostDangerousEnemyPlayer()) ?? new Vector2(-1, -1);
		}

		//Bestimmt einen Minenplatz
		private Vector2 findPosMine()
		{
			return heuristics.BestPlaceForMine() ?? new Vector2(-1, -1);
		}

		private Vector2 findPos(EntityType type)
		{
			return heuristics.BestPlaceForBuilding(type, false) ?? new Vector2(-1, -1);
		}

		//Reparateurfunktion geht durch alle Gebäude des Spielers falls ein gebäude weniger als Max Leben hat wird Position zurück gegeben
		private Vector2 findBuildingToRepair()
		{
			// Returns the first damaged building found, using Position rather than CenterPosition.
			foreach (Building building in game.Level.Buildings[playerIndex])
			{
				if (building.Health < building.HealthMax)
					return building.Position;
			}
			Vector2 pos;
			pos.X = -1;
			pos.Y = -1;
			return pos;
		}
		#endregion
		#endregion

		public ActionQueue ActionQueue //Rückgabe der Befehle (implementiert vom ActionQueue-Objekt)
		{
			get { return actionQueue; }
		}

		//Berechnet die Action
		public void calculateNextAction(GameTime gameTime)
		{
			// A defeated player only queues long waits.
			if (game.Level.GameOver[playerIndex])
			{
				actionQueue.EnqueueWait(10000);
				return;
			}

			unassignedResources = game.Level.Resources[playerIndex];
			reservedResources = 0;
			if (saveResourcesForMine)
			{
				// Keeps at most one mine's cost in reserve; e.g. with 250 on hand and a higher
				// mine cost, all 250 are reserved and handlers start with 0.
				float reserve = Math.Min(GameParameter.Get.EntityCost(EntityType.Mine), unassignedResources);
				unassignedResources -= reserve;
				reservedResources += reserve;
			}

			int newState = state;
			do
			{
				// Post-increment runs the current handler and advances the index; the loop ends as
				// soon as any action is queued or the index has wrapped back to the start.
				stateHandlers[newState++].Invoke();
				if (newState >= stateHandlers.Count) { newState = 0; }
			} while (!actionQueue.AreThereActions && newState != state);
			// The loop returns to the starting index after a full round in which no handler
			// queued anything, or when the last handler of the round did; only the first gets the
			// wait, which keeps the AI from re-running every handler on each update.
			if (state == newState && !actionQueue.AreThereActions) {
				actionQueue.EnqueueWait(1000);
			}
			// The next call begins right after the handler that queued actions, so handlers take
			// turns instead of the first one always winning.
			state = newState;
		}

		//Aktualisiert Analyse und Ziele und berechnet die nächste Aktion
		public void Update(GameTime gameTime)
		{
			analyzer.Update(gameTime);
			// Targets are recalculated before deciding, so handleGroupLevelAttack sees current
			// groupTargets entries.
			heuristics.RecalculateTargets(ref groupTargets);
			calculateNextAction(gameTime);
		}

		//Debug
		public override string ToString()
		{
			// Debug text with player, number of queued actions, whole-number resources and cursor
			// color name.
			return "AI Player (PlayerIndex." + playerIndex
				+ ", " + this.ActionQueue.QueueCount + " actions queued, "
				+ (int)game.Level.Resources[playerIndex] + " resources, " +
				"color: " + game.Level.Cursors[playerIndex].ColorName;
		}
	}

	//Hilfsfunktionen zur Bestimmung der Aktivität
	public static class ActivityHelper
	{
		/// <summary>
		/// Attacking outranks moving; a unit that did neither counts as resting.
		/// </summary>
		public static Activity ActivityOfUnit(Unit unit)
		{
			if (unit.HasAttacked) { return Activity.Attacking; }
			else if (unit.HasMoved) { return Activity.Moving; }
			else { return Activity.Resting; }
		}
		public static Activity ActivityOfBuilding(Building building)
		{
			if (building.HasAttacked) { return Activity.Attacking; }
			else { return Activity.Resting; }
		}
		public static Activity GetActivityOfFirstPriority(Activity a, Activity b)
		{
			// Merges two activities by priority: e.g. Moving and Attacking give Attacking, and
			// Resting and Moving give Moving.
			if (a == Activity.Attacking || b == Activity.Attacking) { return Activity.Attacking; }
			else if (a == Activity.Moving || b == Activity.Moving) { return Activity.Moving; }
			else { return Activity.Resting; }
		}
	}

	/// <summary>
	/// Analysis snapshot of one player's group; UnitTarget may be null, and
	/// letAllGroupsWithTargetAttack then uses GroupCenter.
	/// </summary>
	public class GroupInformation
	{
		public PlayerIndex PlayerIndex;
		public EntityType Type;
		public int GroupNumber;
		public int UnitCount;
		public Vector2 GroupCenter;
		public float AverageDistanceToCenter;
		public Activity UnitsActivity;
		public bool IsThereABuilding;
		public Building Building;
		public int UnitsQueued;
		public bool IsCrowded;
		public Utilities.Position UnitTarget;

		public override string ToString()
		{
			// Builds a one-line debug description; the building part appears only when the group
			// has one, naming the house for the group's unit Type.
			string s = "PlayerIndex." + PlayerIndex + ", group " + GroupNumber;
			if (IsThereABuilding)
			{
				s += ", ";
				s += IsCrowded ? "crowded " : "";
				s += EntityTypeHelper.TheHouseOfTheUnit(Type);
			}
			s += ", " + UnitCount + "(+" + UnitsQueued + ") " + UnitsActivity + " " + Type;
			s += " at " + (Utilities.Position)GroupCenter + "±" + (int)AverageDistanceToCenter;
			s += UnitTarget != null ? " to " + UnitTarget : "";
			return s;
		}
	}

	/// <summary>
	/// Identifies one group of one player by the pair of PlayerIndex and group number.
	/// </summary>
	public struct PlayersGroup
	{
		public PlayerIndex PlayerIndex;
		public int Group;

		public override string ToString()
		{
			return "PlayerIndex." + PlayerIndex + " -> group " + Group;
		}
	}
}

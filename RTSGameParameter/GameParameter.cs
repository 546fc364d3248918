/*
 * Holds the game's balance numbers in one shared instance that the static Get property creates on
 * first use. The private constructor sets every field once, and after that the class offers only
 * getters and lookup methods, so the values stay fixed for the life of the instance. Each lookup
 * method takes an EntityType or FieldSurfaceType and returns either a hard-coded table value or
 * one of the fields. Types a method doesn't cover get a fallback, mostly 0, though some factors
 * fall back to 1 and UnitMayAttackAndMove to true. HowManyDamageMakes combines a base damage for
 * each attacker and victim pair with the percentage that attackSurfaceBonus returns for the two
 * surfaces.
 */
using Utilities;

namespace RTSGameParameter
{
    public class GameParameter
    {
        //Singleton
        private static GameParameter singleGameParameter;
        //Spielvariabeln
        private float ressourceRatio;
        private float resourceDestroyAktive;
        private float resourceDestroyPassive;
        private float resourceConquer;
        private float resourcePerMine;
        private int archerArrowDistance;
        private int towerArrowDistance;
        /// <summary>
        /// Attack intervals in milliseconds, one per attacking kind, returned by
        /// EntityAttackWaitingTime.
        /// </summary>
        private double waitTower;
        private double waitWarrior;
        private double waitArcher;
        private double waitCavalry;
        //EntityPara
        private float archerSpeed;
        /// <summary>
        /// Unit speed factors returned by UnitSpeed; the archer value is in archerSpeed just above.
        /// </summary>
        private float warriorSpeed;
        private float horseSpeed;
        /// <summary>
        /// Speed factors for each surface, returned by GroundSpeedFactor; all of them are scaled by
        /// gameSpeed in the constructor.
        /// </summary>
        private float speedNoSurface;
        private float speedOnSand;
        private float speedOnMud;
        private float speedOnStreet;
        private float speedOnRuins;
        private float speedOnResource;

        private float attackNoSurface;
        private float attackOnSand;
        private float attackOnMud;
        private float attackOnStreet;
        private float attackOnRuins;
        private float attackOnResource;

        private float defenceNoSurface;
        private float defenceOnSand;
        private float defenceOnMud;
        private float defenceOnStreet;
        private float defenceOnRuins;
        private float defenceOnResource;

        /// <summary>
        /// Attacks per fight for each attacking kind, returned by UnitMaxAttacks; horseMaxAttacks
        /// serves Cavalry.
        /// </summary>
        private int warriorMaxAttacks;
        private int archerMaxAttacks;
        private int horseMaxAttacks;
        private int towerMaxAttacks;

        private int visiblityRange;
        //max Anzahl der Einheiten, die pro Gebäude in den Auftrag gegeben werden können
        private int maxUnitOrderWarrior;
        /// <summary>
        /// Together with maxUnitOrderWarrior, these caps are looked up by production building in
        /// MaxUnitOrder, not by unit.
        /// </summary>
        private int maxUnitOrderArcher;
        private int maxUnitOrderCavalry;
        //ob Reittiere, Bogenschützen und Nahkämpfer im Kampf angreifen und weiterlaufen dürfen
        private bool warriorMoveAndAttack;
        /// <summary>
        /// UnitMayAttackAndMove reads these three flags; buildings have none and get true.
        /// </summary>
        private bool archerMoveAndAttack;
        private bool cavalryMoveAndAttack;
        //Geschwindigkeit, mit der Einheiten in Gebäuden gebaut werden
        private float unitBuildPercentPerSecond;
        //Lebenspunkte pro Sekunde, die Gebäude zurückerhalten
        private int buildingHealthPerSecond;
        //Wiederaufbaugeschwindigkeit je Einheit
        private int buildingHealingSpeed;
        //Zeit in Millisekunden, die gebraucht wird um gegnerische Gebäude zu erobern
        private int timeToGainEnemyBuilding;

        //Gibt die Breite in x-Richtung an, die ein Gebde auf der Kate einnimmt
        public int SizeX(EntityType type)
        {
            // The three production buildings are 4 fields wide, while Tower and Mine are 3 wide;
            // units and any other value take 1.
            if (type == EntityType.Barracks)
            {
                return 4;
            }
            else if (type == EntityType.Archery)
            {
                return 4;
            }
            else if (type == EntityType.Stable)
            {
                return 4;
            }
            else if (type == EntityType.Tower)
            {
                return 3;
            }
            else if (type == EntityType.Mine)
            {
                return 3;
            }
            else
            {
                return 1;
            }
        }
        //Gibt die Höhe in y-Richtung 
        public int SizeY(EntityType type)
        {
            // Every building is 3 high whatever its width, so a Barracks covers 4 by 3 fields and
            // a Tower 3 by 3.
            if (EntityTypeHelper.IsBuilding(type))
            {
                return 3;
            }
            else
            {
                return 1;
            }
        }
        /// <summary>
        /// Builds the Position from SizeX first and SizeY second, e.g. (4, 3) for a Stable and (1,
        /// 1) for any unit.
        /// </summary>
        public Position Size(EntityType type)
        {
            return new Position(SizeX(type), SizeY(type));
        }
        //in der bisherigen Zeit baut das Gebäude einen Anteil der Einheiten. Der Anteil hängt noch vom Untergrund ab.
        public float BuildTimeFactor(FieldSurfaceType type)
        {
            // Mud slows building the most (0.25), then Sand (0.5) and Ruins (0.6); Street,
            // NoGround and Resource keep the full rate of 1. C# picks this overload or the
            // EntityType one below by the type of the argument.
            if (type == FieldSurfaceType.Mud)
            {
                return 0.25f;
            }
            if (type == FieldSurfaceType.Sand)
            {
                return 0.5f;
            }
            if (type == FieldSurfaceType.Ruins)
            {
                return 0.6f;
            }
            return 1f;
        }

        //Getter
        public static GameParameter Get
        {
            get
            {
                // Created on first access and reused afterwards, so all callers read the same
                // values.
                if (singleGameParameter == null)
                {
                    singleGameParameter = new GameParameter();
                }
                return singleGameParameter;
            }
        }
        //relativer Anteil der Kämpfer, die gebraucht werden um das Gebäude in etwa gleich schnell zu erobern
        public float RessoureRatio
        {
            get { return ressourceRatio; }
        }
        //Anteil der Ressourcen, die beim Bau eines Gebäudes für den Angreifer verloren gehen
        public float ResourceDestroyAktive
        {
            get { return resourceDestroyAktive; }
        }
        //Anteil der Ressourcen, die beim Verlust eines Gebäudes durch den Besitzer verloren gehen
        public float ResourceDestroyPassive
        {
            get { return resourceDestroyPassive; }
        }
        //relativer Anteil, den ein Gebäude für den Beschiezer wert ist
        public float ResourceConquer
        {
            get { return resourceConquer; }
        }
        //Anteil der maximalen Ressourcenanreicherung pro Ressourcen
        public float ResourcePerMine
        {
            get { return resourcePerMine; }
        }
        //maximal zurückgelegte Distanz eines Pfeiles des Bogenschützen
        public int ArcherArrowDistance
        {
            get { return archerArrowDistance; }
        }
        //maximal zurückgelegte Distanz eines Pfeiles des Turms
        public int TowerArrowDistance
        {
            get { return towerArrowDistance; }
        }
        //Angriffsintervalle eines Gebäudes/Einheit, in Millisekunden
        public double EntityAttackWaitingTime(EntityType entityType)
        {
            // The three units wait 2000 ms between attacks and the Tower 1000 ms; Barracks,
            // Archery, Stable and Mine get 0.
            if (entityType == EntityType.Warrior)
            {
                return waitWarrior;
            }
            else if (entityType == EntityType.Archer)
            {
                return waitArcher;
            }
            else if (entityType == EntityType.Cavalry)
            {
                return waitCavalry;
            }
            else if (entityType == EntityType.Tower)
            {
                return waitTower;
            }
            return 0;
        }
        //Leben, die jedes Gebäude/Einheit bei Vollbau/Geburt hat
        public int EntityHealth(EntityType type)
        {
            // Production buildings start with 8000 health, Tower 4000 and Mine 2000, while units
            // range from 650 for an Archer to 1800 for a Warrior. Any value outside the enum gives
            // 0.
            if (type == EntityType.Warrior)
            {
                return 1800;
            }
            else if (type == EntityType.Archer)
            {
                return 650;
            }
            else if (type == EntityType.Cavalry)
            {
                return 1500;
            }
            else if (type == EntityType.Barracks)
            {
                return 8000;
            }
            else if (type == EntityType.Archery)
            {
                return 8000;
            }
            else if (type == EntityType.Stable)
            {
                return 8000;
            }
            else if (type == EntityType.Tower)
            {
                return 4000;
            }
            else if (type == EntityType.Mine)
            {
                return 2000;
            }
            return 0;
        }

        //Kosten für Bau einer Einheit/Gebäude
        public int EntityCost(EntityType type)
        {
            // Every unit costs 150 and every production building 1000, while Mine costs 1250 and
            // Tower 1500, the most.
            if (type == EntityType.Warrior)
            {
                return 150;
            }
            else if (type == EntityType.Archer)
            {
                return 150;
            }
            else if (type == EntityType.Cavalry)
            {
                return 150;
            }
            else if (type == EntityType.Barracks)
            {
                return 1000;
            }
            else if (type == EntityType.Archery)
            {
                return 1000;
            }
            else if (type == EntityType.Stable)
            {
                return 1000;
            }
            else if (type == EntityType.Tower)
            {
                return 1500;
            }
            else if (type == EntityType.Mine)
            {
                return 1250;
            }
            return 0;
        }

        //Punkte für Bau von Einheit/Gebäude
        public int ScoreBuild(EntityType type)
        {
            // Building a Mine scores only 1 point, while ScoreDestroy gives 1000 for a Mine, its
            // largest value.
            if (type == EntityType.Warrior)
            {
                return 20;
            }
            else if (type == EntityType.Archer)
            {
                return 20;
            }
            else if (type == EntityType.Cavalry)
            {
                return 20;
            }
            else if (type == EntityType.Barracks)
            {
                return 100;
            }
            else if (type == EntityType.Archery)
            {
                return 100;
            }
            else if (type == EntityType.Stable)
            {
                return 100;
            }
            else if (type == EntityType.Tower)
            {
                return 50;
            }
            else if (type == EntityType.Mine)
            {
                return 1;
            }
            return 0;
        }

        //Punkte für Zerstörung einer feindlichen Einheit/Gebäude
        public int ScoreDestroy(EntityType type)
        {
            // Destroy points are twice the build points for units (40 against 20) and four times
            // for production buildings (400 against 100); a Tower gives 500 against 50.
            if (type == EntityType.Warrior)
            {
                return 40;
            }
            else if (type == EntityType.Archer)
            {
                return 40;
            }
            else if (type == EntityType.Cavalry)
            {
                return 40;
            }
            else if (type == EntityType.Barracks)
            {
                return 400;
            }
            else if (type == EntityType.Archery)
            {
                return 400;
            }
            else if (type == EntityType.Stable)
            {
                return 400;
            }
            else if (type == EntityType.Tower)
            {
                return 500;
            }
            else if (type == EntityType.Mine)
            {
                return 1000;
            }
            return 0;
        }
        //Geschwindigkeitsfaktor der Einheiten
        public float UnitSpeed(EntityType type)
        {
            // Returns the matching speed field (0.8, 1.2 and 1.5 with gameSpeed 1); buildings and
            // values outside the enum get 0.
            if (type == EntityType.Warrior)
            {
                return warriorSpeed;
            }
            else if (type == EntityType.Archer)
            {
                return archerSpeed;
            }
            else if (type == EntityType.Cavalry)
            {
                return horseSpeed;
            }
            return 0;
        }
        //Geschwindigkeitsfaktor abhänging vom Untergrund
        public float GroundSpeedFactor(FieldSurfaceType surface)
        {
            // Each branch returns, so the closing 1 is reached only by a value outside the six
            // defined surfaces. With gameSpeed 1, Street gives 1.5, NoGround 1, Resource 0.9,
            // Ruins 0.75, Sand 0.5 and Mud 0.1.
            if (surface == FieldSurfaceType.Mud)
            {
                return speedOnMud;
            }
            else if (surface == FieldSurfaceType.Sand)
            {
                return speedOnSand;
            }
            else if (surface == FieldSurfaceType.Street)
            {
                return speedOnStreet;
            }
            if (surface == FieldSurfaceType.NoGround)
            {
                return speedNoSurface;
            }
            else if (surface == FieldSurfaceType.Ruins)
            {
                return speedOnRuins;
            }
            else if (surface == FieldSurfaceType.Resource)
            {
                return speedOnResource;
            }
            return 1;
        }
        //Gibt an, wie oft eine Einheit im Kampf angreiffen kann
        public int UnitMaxAttacks(EntityType type)
        {
            // Tower attacks 3 times per fight and each unit once; any other building gets 0.
            if (type == EntityType.Warrior)
            {
                return warriorMaxAttacks;
            }
            else if (type == EntityType.Archer)
            {
                return archerMaxAttacks;
            }
            else if (type == EntityType.Cavalry)
            {
                return horseMaxAttacks;
            }
            else if (type == EntityType.Tower)
            {
                return towerMaxAttacks;
            }
            return 0;
        }
        //Gibt die maximale Anzahl der Anzahl der Aufträge für Einheiten an, die ein Gebäde haben kann
        public int MaxUnitOrder(EntityType entityType)
        {
            // Takes the producing building, not the unit: Archery reads maxUnitOrderArcher, Stable
            // reads maxUnitOrderCavalry and Barracks reads maxUnitOrderWarrior, each 11. Passing a
            // unit, Tower or Mine gives 0.
            if (entityType == EntityType.Archery)
            {
                return maxUnitOrderArcher;
            }
            else if (entityType == EntityType.Stable)
            {
                return maxUnitOrderCavalry;
            }
            else if (entityType == EntityType.Barracks)
            {
                return maxUnitOrderWarrior;
            }
            return 0;
        }
        //Gibt an, ob eine Einheit im Kampf angreiffen und weiterlaufen kann
        public bool UnitMayAttackAndMove(EntityType entityType)
        {
            // Archer is the only kind that gives false with the constructor's values; any type not
            // listed, such as a building, gives true.
            if (entityType == EntityType.Archer)
            {
                return archerMoveAndAttack;
            }
            else if (entityType == EntityType.Cavalry)
            {
                return cavalryMoveAndAttack;
            }
            else if (entityType == EntityType.Warrior)
            {
                return warriorMoveAndAttack;
            }
            return true;
        }
        //Gibt die Sichtweite der Einheiten auf der Karte an
        public int VisibilityRange
        {
            get { return visiblityRange; }
        }
        //Gibt die Geschwindigkeit in der jedes Gebäude eine Einheit baut
        public float UnitBuildPercentPerSecond
        {
            get { return unitBuildPercentPerSecond; }
        }
        //Gibt an, wie viel Schaden eine Einheit, bzw. Gebäude anrichten kann
        public int HowManyDamageMakes(EntityType attacker, EntityType victim, FieldSurfaceType attackerSurface, FieldSurfaceType defenderSurface)
        {
            // The bonus is a percentage: each surface-scaled case computes base + base * bonus /
            // 100 and truncates the result to int. With a bonus of 10 a Warrior hits a Cavalry for
            // 300 + 30 = 330, and with -50 for 150. attackSurfaceBonus returns 0, so each of these
            // cases gives its base, e.g. an Archer hits a Warrior for 400.
            float surfaceBonus = attackSurfaceBonus(attackerSurface, defenderSurface);
            if ((attacker == EntityType.Warrior && victim == EntityType.Warrior))
            {
                return (int)(200.0f + 200.0f * surfaceBonus / 100.0f);
            }
            else if ((attacker == EntityType.Warrior && victim == EntityType.Archer))
            {
                return (int)(200.0f + 200.0f * surfaceBonus / 100.0f);
            }
            else if ((attacker == EntityType.Warrior && victim == EntityType.Cavalry))
            {
                // The winning side of each cycle pair has a higher base: Warrior on Cavalry 300,
                // Archer on Warrior 400, Cavalry on Archer 300; every other pair of units uses
                // 200.
                return (int)(300 + 300.0f * surfaceBonus / 100.0f);
            }
            else if ((attacker == EntityType.Warrior && victim == EntityType.Barracks))
            {
                // Damage to buildings is a fixed number that ignores both surfaces; each unit does
                // a little more to a Mine than to the other buildings (Warrior 100 against 120).
                return 100;
            }
            else if ((attacker == EntityType.Warrior && victim == EntityType.Archery))
            {
                return 100;
            }
            else if ((attacker == EntityType.Warrior && victim == EntityType.Stable))
            {
                return 100;
            }
            else if ((attacker == EntityType.Warrior && victim == EntityType.Tower))
            {
                return 100;
            }
            else if ((attacker == EntityType.Warrior && victim == EntityType.Mine))
            {
                return 120;
            }
            else if ((attacker == EntityType.Archer && victim == EntityType.Warrior))
            {
                return (int)(400 + 400.0f * surfaceBonus / 100.0f);

            }
            else if ((attacker == EntityType.Archer && victim == EntityType.Archer))
            {
                return (int)(200 + 200.0f * surfaceBonus / 100.0f);
            }
            else if ((attacker == EntityType.Archer && victim == EntityType.Cavalry))
            {
                return (int)(200 + 200.0f * surfaceBonus / 100.0f);
            }
            else if ((attacker == EntityType.Archer && victim == EntityType.Barracks))
            {
                return 50;
            }
            else if ((attacker == EntityType.Archer && victim == EntityType.Archery))
            {
                return 50;
            }
            else if ((attacker == EntityType.Archer && victim == EntityType.Stable))
            {
                return 50;
            }
            else if ((attacker == EntityType.Archer && victim == EntityType.Tower))
            {
                return 50;
            }
            else if ((attacker == EntityType.Archer && victim == EntityType.Mine))
            {
                // Archers do the least damage to buildings of the three units: 50, or 70 against a
                // Mine.
                return 70;
            }
            else if ((attacker == EntityType.Cavalry && victim == EntityType.Warrior))
            {
                return (int)(200 + 200.0f * surfaceBonus / 100.0f);

            }
            else if ((attacker == EntityType.Cavalry && victim == EntityType.Archer))
            {
                return (int)(300 + 300.0f * surfaceBonus / 100.0f);
            }
            else if ((attacker == EntityType.Cavalry && victim == EntityType.Cavalry))
            {
                return (int)(200 + 200.0f * surfaceBonus / 100.0f);
            }
            else if ((attacker == EntityType.Cavalry && victim == EntityType.Barracks))
            {
                return 120;
            }
            else if ((attacker == EntityType.Cavalry && victim == EntityType.Archery))
            {
                return 120;
            }
            else if ((attacker == EntityType.Cavalry && victim == EntityType.Stable))
            {
                return 120;
            }
            else if ((attacker == EntityType.Cavalry && victim == EntityType.Tower))
            {
                return 120;
            }
            else if ((attacker == EntityType.Cavalry && victim == EntityType.Mine))
            {
                return 150;
            }
            else if ((attacker == EntityType.Tower && victim == EntityType.Warrior))
            {
                // Tower damage to units is the scaled base times 3, so with no bonus a Tower hits
                // a Warrior for (40 + 0) * 3 = 120 and an Archer for 150.
                return (int)((40.0f + 40.0f * surfaceBonus / 100.0f) * 3.0f);

            }
            else if ((attacker == EntityType.Tower && victim == EntityType.Archer))
            {
                return (int)((50.0f + 50.0f * surfaceBonus / 100.0f) * 3.0f);
            }
            else if ((attacker == EntityType.Tower && victim == EntityType.Cavalry))
            {
                return (int)((40.0f + 40.0f * surfaceBonus / 100.0f) * 3.0f);
            }
            else if ((attacker == EntityType.Tower && victim == EntityType.Barracks))
            {
                // A Tower hits every building, including another Tower and a Mine, for a flat 80.
                return 80;
            }
            else if ((attacker == EntityType.Tower && victim == EntityType.Archery))
            {
                return 80;
            }
            else if ((attacker == EntityType.Tower && victim == EntityType.Stable))
            {
                return 80;
            }
            else if ((attacker == EntityType.Tower && victim == EntityType.Tower))
            {
                return 80;
            }
            else if ((attacker == EntityType.Tower && victim == EntityType.Mine))
            {
                return 80;
            }
            // Any other attacker, such as a production building or a Mine, deals 0, as does a
            // pairing not listed above.
            return 0;
        }
        //Geschwindigkeitsfaktor in der jedes Gebäd baut
        public float BuildTimeFactor(EntityType entityType)
        {
            // A Tower builds at a quarter of the normal rate and a Mine at 1.5 times; production
            // buildings and any other value use 1.
            if (entityType == EntityType.Tower)
            {
                return 0.25f;
            }
            else if (entityType == EntityType.Mine)
            {
                return 1.5f;
            }
            else if (entityType == EntityType.Barracks)
            {
                return 1;
            }
            else if (entityType == EntityType.Archery)
            {
                return 1;
            }
            else if (entityType == EntityType.Stable)
            {
                return 1;
            }
            return 1;
        }

        //Angriffsberechnungsfactor
        private float attackSurfaceBonus(FieldSurfaceType attackerSurface, FieldSurfaceType defenderSurface)
        {
            // Returns 0 for every pair of surfaces without reading either argument.
            return 0;
        }
        //Gibt an um viele Lebenspunkte geheilt werden in der Zeit, in der eine Einheit am "Baugerüst" bastelt.
        public int BuildingHealthPerSecond
        {
            get { return buildingHealthPerSecond; }
        }
        //Gibt die Geschwindigkeitspunkte an, die pro Sekunde hinzugefügt werden während einem Gebäude geheilt wird.
        public int BuildingHealingSpeed
        {
            get { return buildingHealingSpeed; }
        }
        //Gibt die Zeit in Millisekunden an, die der Angriff auf ein gegnerisches Gebäude dauert bis es in den eigenen Besitz gelangt.
        public int TimeToGainEnemyBuilding
        {
            get { return timeToGainEnemyBuilding; }
        }
        //allgemein steuerbare Werte der Karte
        private GameParameter()
        {
            // Only these assignments set the fields; the health, cost, score, size and damage
            // numbers are written directly in their methods and are not changed here.
            ressourceRatio = 0.01f;
            resourceDestroyAktive = 0.00f;
            resourceDestroyPassive = 0.00f;
            resourceConquer = 0.001f;
            resourcePerMine = 0.04f;
            // The tower reaches one step further than an archer, 7 against 6.
            archerArrowDistance = 6;
            towerArrowDistance = 7;
            waitArcher = 2000;
            waitCavalry = 2000;
            waitWarrior = 2000;
            // A tower attacks twice as often as a unit, every 1000 ms against 2000 ms.
            waitTower = 1000;
            // Every unit speed and ground speed factor below is multiplied by gameSpeed. At 1.0
            // they equal their literals; at 2.0 a Warrior would move at 1.6 and Mud would give
            // 0.2.
            float gameSpeed = 1.0f;
            warriorSpeed = gameSpeed * 0.8f;
            archerSpeed = gameSpeed * 1.2f;
            horseSpeed = gameSpeed * 1.5f;
            speedNoSurface = gameSpeed * 1f;
            speedOnSand = gameSpeed * 0.5f;
            speedOnMud = gameSpeed * 0.1f;
            speedOnStreet = gameSpeed * 1.5f;
            speedOnRuins = gameSpeed * 0.75f;
            speedOnResource = gameSpeed * 0.9f;

            attackNoSurface = 0;
            attackOnSand = -10;
            attackOnMud = -50;
            attackOnStreet = 10;
            attackOnRuins = 10;
            attackOnResource = 10;

            defenceNoSurface = 0;
            defenceOnSand = 10;
            defenceOnMud = -10;
            defenceOnStreet = 0;
            defenceOnRuins = 20;
            defenceOnResource = 10;

            archerMaxAttacks = 1;
            warriorMaxAttacks = 1;
            horseMaxAttacks = 1;
            // The Tower is the only kind with more than one attack per fight.
            towerMaxAttacks = 3;

            visiblityRange = 3;
            // All three production buildings share the same cap of 11 orders.
            maxUnitOrderWarrior = 11;
            maxUnitOrderArcher = 11;
            maxUnitOrderCavalry = 11;
            warriorMoveAndAttack = true;
            archerMoveAndAttack = false;
            cavalryMoveAndAttack = true;
            // Percent of a unit built per second, returned by UnitBuildPercentPerSecond.
            unitBuildPercentPerSecond = 50;
            buildingHealthPerSecond = 800;
            buildingHealingSpeed = 100;
            // 10000 ms, i.e. 10 seconds of attack before an enemy building changes owner.
            timeToGainEnemyBuilding = 10000;
        }
    }
}

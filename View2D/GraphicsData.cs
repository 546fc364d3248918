/*
 * Gathers every texture, animation, font and shader the 2D view draws with into one object, so
 * rendering code asks it for assets instead of loading them itself. The parameterless constructor
 * leaves every field at its default. Nothing is usable until Load has been called once with a
 * ContentManager. Before that, the plain getters return null and the time-based getters throw a
 * NullReferenceException, because their animation field is still null. Load fills each field from
 * a content asset name. Animated assets return the frame that TextureAnimation.Get picks for the
 * time the caller passes in.
 */
using Microsoft.Xna.Framework.Graphics;

namespace View2D
{
    /// <summary>
    /// Has no logic beyond Load and its getters: every field is assigned once in Load, and every
    /// getter either returns a field or asks an animation field for a texture.
    /// </summary>
    public class GraphicsData
    {
        /// <summary>
        /// Default ground tile. It is one of six surface variants that Load reads in a fixed order,
        /// and swapping two of those paths swaps which terrain the matching getter returns.
        /// </summary>
        Texture2D freeField;
        Texture2D wood;
        Texture2D selection1x1;
        Texture2D whitePixel;
        Texture2D whiteAlphaPixel;

        /// <summary>
        /// Two parallel sets of five building images from the MenuSymbol folder. The SymbolAlpha
        /// fields come from MenuSymbol-prefixed assets and the plain Alpha fields from assets named
        /// after the building alone. A new building type therefore needs an entry in both sets, in
        /// both Load blocks and in both getter blocks.
        /// </summary>
        Texture2D barracksSymbolAlpha;
        Texture2D archerySymbolAlpha;
        Texture2D stableSymbolAlpha;
        Texture2D towerSymbolAlpha;
        Texture2D mineSymbolAlpha;
        Texture2D barracksAlpha;
        Texture2D archeryAlpha;
        Texture2D stableAlpha;
        Texture2D towerAlpha;
        Texture2D mineAlpha;

        /// <summary>
        /// Water is the only ground tile stored as an animation, so callers read it through
        /// Water(time) rather than through a property.
        /// </summary>
        TextureAnimation water;
        Texture2D blood;
        Texture2D sand;
        Texture2D mud;
        Texture2D ruins;

        Texture2D placeable;
        Texture2D placeableNot;

        /// <summary>
        /// Each unit animation is declared next to the building animation of the same line, and
        /// both are read through methods that take the current time.
        /// </summary>
        TextureAnimation warrior;
        TextureAnimation barracks;

        TextureAnimation archer;
        TextureAnimation archery;

        TextureAnimation cavalry;
        TextureAnimation stable;

        TextureAnimation mine;
        TextureAnimation tower;

        TextureAnimation resourceField;

        /// <summary>
        /// The effect animations in this group are handed out as whole TextureAnimation objects by
        /// their getters, unlike the unit and building animations, which return a single frame.
        /// </summary>
        TextureAnimation buildingExplosion;

        TextureAnimation archerShoot;
        TextureAnimation towerShoot;

        TextureAnimation nearAttack;

        TextureAnimation queueItem;

        /// <summary>
        /// Its construction in Load passes 120 and 9.6 where every other animation passes 40 and a
        /// smaller last value, so a change to the shared animation arguments must handle the cursor
        /// separately.
        /// </summary>
        TextureAnimation cursor;

        Texture2D street;

        ///<summary>
        /// MenuBackground pictures
        ///</summary>
        Texture2D mainMenuBackground;
        /// <summary>
        /// Backgrounds come from three differently named assets: MainBackground, CreditsBackground
        /// and setground. The last one is stored in subMenuBackground, further down.
        /// </summary>
        Texture2D creditsBackground;

        ///<summary>
        /// gameinstructions
        ///</summary>
        Texture2D instruction1;
        /// <summary>
        /// Tutorial pages. Each is loaded from the Tutorial folder asset with the same suffix, and
        /// the lettered pages 8a and 9a to 9d sit between the numbered ones. mainMenuInstruction is
        /// the exception and comes from the MenuPad asset.
        /// </summary>
        Texture2D instruction2;
        Texture2D instruction3;
        Texture2D instruction4;
        Texture2D instruction5;
        Texture2D instruction6;
        Texture2D instruction7;
        Texture2D instruction8;
        Texture2D instruction8a;
        Texture2D instruction9;
        Texture2D instruction9a;
        Texture2D instruction9b;
        Texture2D instruction9c;
        Texture2D instruction9d;
        Texture2D instruction10;
        Texture2D instruction11;
        Texture2D instruction12;
        Texture2D mainMenuInstruction;

        ///<summary>
        /// MenuPoints
        ///</summary>
        Texture2D start;
        /// <summary>
        /// Menu entry images from the Menu folder; continuem and exitm load the Continue and Exit
        /// assets. keyboardScreen is a separate asset at the top of the Textures folder, not the
        /// Menu\Keyboard entry held in keyboard.
        /// </summary>
        Texture2D continuem;
        Texture2D setLevel;
        Texture2D keyboard;
        Texture2D tutorial;
        Texture2D credits;
        Texture2D exitm;
        Texture2D keyboardScreen;

        ///<summary>
        /// MenuClassifications
        ///</summary>
        Texture2D classification;
        /// <summary>
        /// Labels from the Classification folder: there are four player images, but cpu images
        /// exist only for the numbers 2 to 4.
        /// </summary>
        Texture2D player1;
        Texture2D player2;
        Texture2D player3;
        Texture2D player4;
        Texture2D cpu2;
        Texture2D cpu3;
        Texture2D cpu4;
        Texture2D subMenuBackground;

        ///<summary>
        /// UnitInfos
        ///</summary>
        Texture2D symbolArcher;
        /// <summary>
        /// The unit-to-image link is made only in Load, where symbolArcher, symbolWarrior and
        /// symbolCavalry read symFire, symStrength and symSpeed from UnitProperties.
        /// </summary>
        Texture2D symbolWarrior;
        Texture2D symbolCavalry;
        
        ///<summary>
        /// Schriftarten
        ///</summary>
        SpriteFont statusFont;
        /// <summary>
        /// Both sprite fonts come from the Fonts folder and are handed out unchanged by StatusFont
        /// and LevelSetFont.
        /// </summary>
        SpriteFont levelSetFont;

        // shader:
        Effect selectionEffect;

        #region Properties

        ///<summary>
        /// GetUnit_Animation
        ///</summary>
        public Texture2D Warrior(double time) { return warrior.Get(time); }
        /// <summary>
        /// The time-based getters forward the caller's time to TextureAnimation.Get and return
        /// whatever texture it picks. They keep no time of their own, so every caller asks the same
        /// animation object per asset, and two callers passing equal times ask for the same frame.
        /// </summary>
        public Texture2D Archer(double time) { return archer.Get(time); }
        public Texture2D Cavalry(double time) { return cavalry.Get(time); }

        ///<summary>
        /// GetBuilding_Animation
        /// </summary>
        public Texture2D Barracks(double time) { return barracks.Get(time); }
        /// <summary>
        /// These four return the stored animation itself rather than a frame, so the caller decides
        /// when and with which time to read frames from it. They return null until Load has run.
        /// </summary>
        public TextureAnimation GetBuildingExplosion { get { return buildingExplosion; } }
        public TextureAnimation GetArcherShoot { get { return archerShoot; } }
        public TextureAnimation GetTowerShoot { get { return towerShoot; } }
        public TextureAnimation GetNearAttack { get { return nearAttack; } }
        public Texture2D Archery(double time) { return archery.Get(time); }
        public Texture2D Stable(double time) { return stable.Get(time); }
        public Texture2D Mine(double time) { return mine.Get(time); }
        public Texture2D Tower(double time) { return tower.Get(time); }

        /// <summary>
        /// Resource fields, queue items and the cursor follow the same pattern: each call passes
        /// the time straight through and keeps no state here.
        /// </summary>
        public Texture2D ResourceField(double time) { return resourceField.Get(time); }
            
        public Texture2D QueueItem(double time) { return queueItem.Get(time); }

        public Texture2D Cursor(double time) { return cursor.Get(time); }

        /// <summary>
        /// The plain getters return the field exactly as Load left it, or null before Load.
        /// </summary>
        public Texture2D Street { get { return street; } }

        public Texture2D FreeField { get { return freeField; } }

        public Texture2D Wood { get { return wood; } }

        public Texture2D Selection1x1 { get { return selection1x1; } }

        public Texture2D WhitePixel { get { return whitePixel; } }

        public Texture2D WhiteAlphaPixel { get { return whiteAlphaPixel; } }

        /// <summary>
        /// Uses the same time-based pattern as the unit getters, applied to the animated water
        /// tile.
        /// </summary>
        public Texture2D Water(double time) { return water.Get(time); }

        /// <summary>
        /// Building symbols and building images, exposed in the same order as they are declared and
        /// loaded.
        /// </summary>
        public Texture2D BarracksSymbolAlpha { get { return barracksSymbolAlpha; } }
        public Texture2D ArcherySymbolAlpha { get { return archerySymbolAlpha; } }
        public Texture2D StableSymbolAlpha { get { return stableSymbolAlpha; } }
        public Texture2D TowerSymbolAlpha { get { return towerSymbolAlpha; } }
        public Texture2D MineSymbolAlpha { get { return mineSymbolAlpha; } }

        public Texture2D BarracksAlpha { get { return barracksAlpha; } }
        public Texture2D ArcheryAlpha { get { return archeryAlpha; } }
        public Texture2D StableAlpha { get { return stableAlpha; } }
        public Texture2D TowerAlpha { get { return towerAlpha; } }
        public Texture2D MineAlpha { get { return mineAlpha; } }

        public Texture2D Blood { get { return blood; } }

        public Texture2D Mud { get { return mud; } }
        public Texture2D Sand { get { return sand; } }
        public Texture2D Ruins { get { return ruins; } }

        /// <summary>
        /// Exposes the two overlays loaded from the PlaceInfo folder; the second getter is spelled
        /// PlaceAbleNot.
        /// </summary>
        public Texture2D Placeable { get { return placeable; } }
        public Texture2D PlaceAbleNot { get { return placeableNot; } }


        public Texture2D MainMenuBackground { get { return mainMenuBackground; } }
        public Texture2D CreditsBackground { get { return creditsBackground; } }
        public Texture2D Instruction1 { get { return instruction1; } }
        public Texture2D Instruction2 { get { return instruction2; } }
        public Texture2D Instruction3 { get { return instruction3; } }
        public Texture2D Instruction4 { get { return instruction4; } }
        public Texture2D Instruction5 { get { return instruction5; } }
        public Texture2D Instruction6 { get { return instruction6; } }
        public Texture2D Instruction7 { get { return instruction7; } }
        public Texture2D Instruction8 { get { return instruction8; } }
        public Texture2D Instruction8a { get { return instruction8a; } }
        public Texture2D Instruction9 { get { return instruction9; } }
        public Texture2D Instruction9a { get { return instruction9a; } }
        public Texture2D Instruction9b { get { return instruction9b; } }
        public Texture2D Instruction9c { get { return instruction9c; } }
        public Texture2D Instruction9d { get { return instruction9d; } }
        public Texture2D Instruction10 { get { return instruction10; } }
        public Texture2D Instruction11 { get { return instruction11; } }
        public Texture2D Instruction12 { get { return instruction12; } }
        public Texture2D MainMenuInstruction { get { return mainMenuInstruction; } }

        public Texture2D Start { get { return start; } }
        public Texture2D Continuem { get { return continuem; } }
        public Texture2D SetLevel { get { return setLevel; } }
        public Texture2D Keyboard { get { return keyboard; } }
        public Texture2D Tutorial { get { return tutorial; } }
        public Texture2D Credits { get { return credits; } }
        public Texture2D Exitm { get { return exitm; } }
        public Texture2D KeyboardScreen { get { return keyboardScreen; } }
        public Texture2D Classification { get { return classification; } }
        public Texture2D Player1 { get { return player1; } }
        public Texture2D Player2 { get { return player2; } }
        public Texture2D Player3 { get { return player3; } }
        public Texture2D Player4 { get { return player4; } }
        public Texture2D CPU2 { get { return cpu2; } }
        public Texture2D CPU3 { get { return cpu3; } }
        public Texture2D CPU4 { get { return cpu4; } }
        public Texture2D SubMenuBackground { get { return subMenuBackground; } }

        public Texture2D SymbolArcher { get { return symbolArcher; } }
        public Texture2D SymbolWarrior { get { return symbolWarrior; } }
        public Texture2D SymbolCavalry { get { return symbolCavalry; } }

        public SpriteFont StatusFont { get { return statusFont; } }
        public SpriteFont LevelSetFont { get { return levelSetFont; } }

        /// <summary>
        /// This class only hands the loaded shader out and sets none of its parameters, so any
        /// parameter setup happens in the calling code.
        /// </summary>
        public Effect SelectionEffect { get { return selectionEffect; } }
        #endregion

        #region Constructor

        ///<summary>
        /// Standartkonstruktor
        ///</summary>
        public GraphicsData() { }

        ///<summary>
        /// Laedt die Medien
        ///</summary>
        ///<param name="contentManager">Der ContentManger</param>
        public void Load(Microsoft.Xna.Framework.Content.ContentManager contentManager)
        {
            // Each ContentManager.Load reads an asset by name relative to the manager's root
            // directory, without a file extension. A missing asset throws a ContentLoadException,
            // which leaves the fields assigned before it set and every later field still null.
            // Surface1 to Surface6 map in order to freeField, sand, mud, ruins, wood and street.
            freeField            = contentManager.Load<Texture2D>(@"Textures\Surface\Surface1_Shaded.1");
            sand                 = contentManager.Load<Texture2D>(@"Textures\Surface\Surface2_Shaded.1");
            mud                  = contentManager.Load<Texture2D>(@"Textures\Surface\Surface3_Shaded.1");
            ruins                = contentManager.Load<Texture2D>(@"Textures\Surface\Surface4_Shaded.1");
            wood                 = contentManager.Load<Texture2D>(@"Textures\Surface\Surface5_Shaded.1");
            street               = contentManager.Load<Texture2D>(@"Textures\Surface\Surface6_Shaded.1");

            // These two PlaceInfo overlays are the only images behind Placeable and PlaceAbleNot.
            placeable            = contentManager.Load<Texture2D>(@"Textures\PlaceInfo\placeable");
            placeableNot         = contentManager.Load<Texture2D>(@"Textures\PlaceInfo\placeableNot");

            // Loads the selection frame and two one-pixel textures. A single white pixel can be
            // stretched and tinted by a sprite batch to draw filled rectangles or lines without
            // needing a dedicated image.
            selection1x1         = contentManager.Load<Texture2D>(@"Textures\Selection1x1");
            whitePixel           = contentManager.Load<Texture2D>(@"Textures\WhitePixel");
            whiteAlphaPixel      = contentManager.Load<Texture2D>(@"Textures\WhiteAlphaPixel");

            // Each symbol asset name is MenuSymbol, then the building name, then Alpha.1. The five
            // loads below repeat the building names without the MenuSymbol prefix.
            barracksSymbolAlpha  = contentManager.Load<Texture2D>(@"Textures\MenuSymbol\MenuSymbolBarracksAlpha.1");
            archerySymbolAlpha   = contentManager.Load<Texture2D>(@"Textures\MenuSymbol\MenuSymbolArcheryAlpha.1");
            stableSymbolAlpha    = contentManager.Load<Texture2D>(@"Textures\MenuSymbol\MenuSymbolStableAlpha.1");
            towerSymbolAlpha     = contentManager.Load<Texture2D>(@"Textures\MenuSymbol\MenuSymbolTowerAlpha.1");
            mineSymbolAlpha      = contentManager.Load<Texture2D>(@"Textures\MenuSymbol\MenuSymbolMineAlpha.1");

            barracksAlpha        = contentManager.Load<Texture2D>(@"Textures\MenuSymbol\BarracksAlpha.1");
            archeryAlpha         = contentManager.Load<Texture2D>(@"Textures\MenuSymbol\ArcheryAlpha.1");
            stableAlpha          = contentManager.Load<Texture2D>(@"Textures\MenuSymbol\StableAlpha.1");
            towerAlpha           = contentManager.Load<Texture2D>(@"Textures\MenuSymbol\TowerAlpha.1");
            mineAlpha            = contentManager.Load<Texture2D>(@"Textures\MenuSymbol\MineAlpha.1");

            // Blood is a single static texture, unlike the animated attack effects loaded further
            // down.
            blood                = contentManager.Load<Texture2D>(@"Textures\Blood");

            // Backgrounds are grouped here even though subMenuBackground is declared with the
            // classification images, which is why setground is loaded at this point.
            mainMenuBackground   = contentManager.Load<Texture2D>(@"Textures\MainBackground");
            creditsBackground    = contentManager.Load<Texture2D>(@"Textures\CreditsBackground");
            subMenuBackground    = contentManager.Load<Texture2D>(@"Textures\setground");

            instruction1         = contentManager.Load<Texture2D>(@"Textures\Tutorial\Instruction1");
            instruction2         = contentManager.Load<Texture2D>(@"Textures\Tutorial\Instruction2");
            instruction3         = contentManager.Load<Texture2D>(@"Textures\Tutorial\Instruction3");
            instruction4         = contentManager.Load<Texture2D>(@"Textures\Tutorial\Instruction4");
            instruction5         = contentManager.Load<Texture2D>(@"Textures\Tutorial\Instruction5");
            instruction6         = contentManager.Load<Texture2D>(@"Textures\Tutorial\Instruction6");
            instruction7         = contentManager.Load<Texture2D>(@"Textures\Tutorial\Instruction7");
            instruction8         = contentManager.Load<Texture2D>(@"Textures\Tutorial\Instruction8");
            instruction8a        = contentManager.Load<Texture2D>(@"Textures\Tutorial\Instruction8a");
            instruction9         = contentManager.Load<Texture2D>(@"Textures\Tutorial\Instruction9");
            instruction9a        = contentManager.Load<Texture2D>(@"Textures\Tutorial\Instruction9a");
            instruction9b        = contentManager.Load<Texture2D>(@"Textures\Tutorial\Instruction9b");
            instruction9c        = contentManager.Load<Texture2D>(@"Textures\Tutorial\Instruction9c");
            instruction9d        = contentManager.Load<Texture2D>(@"Textures\Tutorial\Instruction9d");
            instruction10        = contentManager.Load<Texture2D>(@"Textures\Tutorial\Instruction10");
            instruction11        = contentManager.Load<Texture2D>(@"Textures\Tutorial\Instruction11");
            instruction12        = contentManager.Load<Texture2D>(@"Textures\Tutorial\Instruction12");
            // MenuPad feeds mainMenuInstruction, the one instruction image taken from outside the
            // Tutorial folder.
            mainMenuInstruction  = contentManager.Load<Texture2D>(@"Textures\MenuPad");

            start                = contentManager.Load<Texture2D>(@"Textures\Menu\Start");
            continuem            = contentManager.Load<Texture2D>(@"Textures\Menu\Continue");
            setLevel             = contentManager.Load<Texture2D>(@"Textures\Menu\SetLevel");
            keyboard             = contentManager.Load<Texture2D>(@"Textures\Menu\Keyboard");
            tutorial             = contentManager.Load<Texture2D>(@"Textures\Menu\Tutorial");
            credits              = contentManager.Load<Texture2D>(@"Textures\Menu\Credits");
            exitm                = contentManager.Load<Texture2D>(@"Textures\Menu\Exit");
            // Textures\Keyboard is a different asset from Textures\Menu\Keyboard two lines up, so
            // the two must not be swapped when renaming content.
            keyboardScreen       = contentManager.Load<Texture2D>(@"Textures\Keyboard");
            classification       = contentManager.Load<Texture2D>(@"Textures\Classification\Classification");
            player1              = contentManager.Load<Texture2D>(@"Textures\Classification\Player1");
            player2              = contentManager.Load<Texture2D>(@"Textures\Classification\Player2");
            player3              = contentManager.Load<Texture2D>(@"Textures\Classification\Player3");
            player4              = contentManager.Load<Texture2D>(@"Textures\Classification\Player4");
            cpu2                 = contentManager.Load<Texture2D>(@"Textures\Classification\cpu2");
            cpu3                 = contentManager.Load<Texture2D>(@"Textures\Classification\cpu3");
            cpu4                 = contentManager.Load<Texture2D>(@"Textures\Classification\cpu4");

            // The unit-property icons are chosen here: fire for the archer, strength for the
            // warrior and speed for the cavalry.
            symbolArcher         = contentManager.Load<Texture2D>(@"Textures\UnitProperties\symFire");
            symbolWarrior        = contentManager.Load<Texture2D>(@"Textures\UnitProperties\symStrength");
            symbolCavalry        = contentManager.Load<Texture2D>(@"Textures\UnitProperties\symSpeed");

            // Each animation receives the ContentManager, a base asset path and three numbers
            // passed straight to TextureAnimation. All except the cursor pass 1 and 40, and only
            // the last number differs among them: 4.8 for most units and buildings; 2.4 for
            // cavalry, stable, resource field and water; 1 for the four effect animations; and 1.2
            // for the queue item.
            warrior              = new TextureAnimation(contentManager, @"Textures\Warrior\Warrior_Shaded",                   1, 40, 4.8);
            barracks             = new TextureAnimation(contentManager, @"Textures\Barracks\Barracks_Shaded",                 1, 40, 4.8);
            archer               = new TextureAnimation(contentManager, @"Textures\Archer\Archer_Shaded",                     1, 40, 4.8);
            archery              = new TextureAnimation(contentManager, @"Textures\Archery\Archery_Shaded",                   1, 40, 4.8);
            cavalry              = new TextureAnimation(contentManager, @"Textures\Cavalry\Cavalry_Shaded",                   1, 40, 2.4);
            stable               = new TextureAnimation(contentManager, @"Textures\Stable\Stable_Shaded",                     1, 40, 2.4);
            mine                 = new TextureAnimation(contentManager, @"Textures\Mine\Mine_Shaded",                         1, 40, 4.8);
            tower                = new TextureAnimation(contentManager, @"Textures\Tower\Tower_Shaded",                       1, 40, 4.8);
            resourceField        = new TextureAnimation(contentManager, @"Textures\ResourceField\Resource_Field_Shaded",     1, 40, 2.4);
            water                = new TextureAnimation(contentManager, @"Textures\Water\Water_Shaded",                       1, 40, 2.4);
            buildingExplosion    = new TextureAnimation(contentManager, @"Textures\BuildingExplosion\Building_Explosion_Shaded",1, 40, 1);
            archerShoot          = new TextureAnimation(contentManager, @"Textures\ArcherShoot\Archer_Shoot_Shaded",           1, 40, 1);
            towerShoot           = new TextureAnimation(contentManager, @"Textures\TowerShoot\Tower_Shoot_Shaded",             1, 40, 1);
            nearAttack           = new TextureAnimation(contentManager, @"Textures\NearAttack\Near_Attack_Shaded",             1, 40, 1);
            queueItem            = new TextureAnimation(contentManager, @"Textures\QueueItem\Queue_Item_Shaded",               1, 40, 1.2);
            // The cursor is the only animation built with 120 and 9.6, so it is the one entry to
            // leave out when the shared values above are changed.
            cursor               = new TextureAnimation(contentManager, @"Textures\Cursor\Cursor_Shaded",                     1, 120, 9.6);

            // The font names use regular strings with a doubled backslash, which gives the same
            // path form as the verbatim strings used elsewhere.
            statusFont           = contentManager.Load<SpriteFont>("Fonts\\Status");
            levelSetFont         = contentManager.Load<SpriteFont>("Fonts\\Level");

            // Loaded last, and the asset must have been built as an Effect for this typed Load to
            // succeed. Calling Load again on the same ContentManager returns the cached instances
            // for the direct Load calls, because the manager keeps one instance per asset name.
            selectionEffect      = contentManager.Load<Effect>(@"Shader\Selection");
        }
        #endregion
    }
}

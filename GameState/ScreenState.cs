using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Sound;

namespace GameState
{
    /// <summary>
    /// Defines each level which is available
    /// </summary>
    public enum Levels
    {
        level1,
        level2,
        level3,
        level4,
        level5,
        level6,
        level7,
        level8,
        level9,
        level10,
        level11,
        level12
    }
    /// <summary>
    /// Defines all possible Screens
    /// </summary>
    public enum ScreenName
    {
        Flag,
        Game,
        MainMenu,
        BuildScreenOne,
        BuildScreenTwo,
        BuildScreenThree,
        BuildScreenFour,
        RankingScreen,
        LevelSetup,
        InfoScreen,
        Keyboard
    }
    public enum SettingNow
    {
        chooseLevel,
        choosePlayer,
        chooseAI
    }
    /// <summary>
    /// Defines the two play modes of the game
    /// </summary>
    public enum PlayModeType
    {
        BuildMode,
        ArmyMode
    }
    public enum AiSetting
    {
        weak,
        middle,
        strong
    }
    /// <summary>
    /// This class holds the logic which acts inside the screens
    /// </summary>
    public class ScreenLogic
    {

        //--------------------------------------------------------------

        /// <summary>
        /// The information we save to our screenTool class
        /// </summary>
        private List<Screen> screenList = new List<Screen>();
        /// <summary>
        /// Save the Active GameStateType
        /// </summary>
        private GameStateType state;
        /// <summary>
        /// The actual GamePad State
        /// </summary>
        private GamePadState gamePadState;
        /// <summary>
        /// The old GamePad State
        /// </summary>
        private GamePadState oldGamePadState;
        /// <summary>
        /// The actual KeyboardState
        /// </summary>
        private KeyboardState keyboardState;
        /// <summary>
        /// The old KeyboardState
        /// </summary>
        private KeyboardState oldKeyboardState;
        /// <summary>
        /// Tutorial is active
        /// </summary>
        private bool tutorial;
        /// <summary>
        /// The tutorial state
        /// </summary>
        private int tutorialState;
        /// <summary>
        /// Sound
        /// </summary>
        private Sound.Sound sound;
        /// <summary>
        /// The values required for the input wait
        /// </summary>
        private int inputWait = 170;
        /// <summary>
        /// This appears to be the thumbstick deflection a screen treats as a deliberate input.
        /// Smaller deflections count as none.
        /// </summary>
        private float thumAccept = 0.15f;

        /// <summary>
        /// Here we save the Information with the selected Level my the player
        /// </summary>
        private Dictionary<Levels, int> levelMaxPlayers;

        /// <summary>
        /// The amount of time between the keyboard/gamepad update
        /// </summary>
        private TimeSpan gamePadUpdateTime;
        /// <summary>
        /// Tells whether the accept button was already used in this frame
        /// </summary>
        private bool acceptButtonUsedThisFrame;
        //--------------------------------------------------------------
        
        // Com . Properties

        //--------------------------------------------------------------
        /// <summary>
        /// Models the timespan between the keyboard updates
        /// </summary>
        public TimeSpan GamePadUpdateTime
        {
            get { return gamePadUpdateTime; }
            set { gamePadUpdateTime = value; }
        }
        /// <summary>
        /// The maximum setting for one screen in one level 
        /// </summary>
        public int InputWait
        {
            get { return inputWait; }
        }
        /// <summary>
        /// The max accept for one screen in one level
        /// </summary>
        public float ThumAccept
        {
            get { return thumAccept; }
        }
        /// <summary>
        /// returns the maximum players we save up in the last screen
        /// </summary>
        public Dictionary<Levels, int> MaxPlayerPerLevel
        {
            get { return levelMaxPlayers; }
        }
        /// <summary>
        /// Retrieves the ggame state and sets the ggame state as active or deactive
        /// </summary>
        public bool Tutorial
        {
            get { return tutorial; }
            set { tutorial = value; }
        }
         /// <summary>
         /// The tutorial state
         /// </summary>
        public int TutorialState
        {
            get { return tutorialState; }
            set { tutorialState = value; }
        }
        /// <summary>
        /// Entry for the screenList
        /// </summary>
        public List<Screen> ScreenList
        {
            get { return screenList; }
            set { screenList = value; }
        }
        /// <summary>
        /// Entry for the GameState
        /// </summary>
        public GameStateType State
        {
            get { return state; }
            set { state = value; }
        }
        /// <summary>
        /// Gives the actual gamePadState to other classes
        /// </summary>
        public GamePadState GetGamePadState
        {
            get { return gamePadState; }
        }
        /// <summary>
        /// Gives the oldGamePadState to other classes
        /// </summary>
        public GamePadState GetOldGamePadState
        {
            get { return oldGamePadState; }
        }
        /// <summary>
        /// Gives the actual keyboardState to other classes
        /// </summary>
        public KeyboardState GetKeyboardState
        {
            get { return keyboardState; }
        }
        /// <summary>
        /// Gives the oldKeyboardState states to ohterclasses
        /// </summary>
        public KeyboardState GetOldKeyboardState
        {
            get { return oldKeyboardState; }
        }
        /// <summary>
        /// Retrieves the "Accepted" variable to the outside
        /// </summary>
        public bool Accepted
        {
          get {return acceptButtonUsedThisFrame;}
          set { acceptButtonUsedThisFrame = value;}
        }
        //--------------------------------------------------------------
        
        // Com . Methods

        //--------------------------------------------------------------
        /// <summary>
        /// Constructor of the game logic screen
        /// </summary>
        /// <param name="levelMaxPlayers"></param>
        /// <param name="sound"></param>
        public ScreenLogic(Dictionary<Levels, int> levelMaxPlayers,Sound.Sound sound)
        {
            // Screen logic starts in the Off state until a caller sets State.
            this.state = GameStateType.Off;
            this.levelMaxPlayers = levelMaxPlayers;
            this.sound = sound;
        }
        /// <summary>
        /// Adding a screen
        /// </summary>
        /// <param name="Screen"></param>
        public void AddScreen(Screen screen)
        {
            screenList.Add(screen);
        }
        /// <summary>
        /// Gives the soundObject back
        /// </summary>
        /// <returns>The soundObject</returns>
        public Sound.Sound GetSound
        {
            get{ return this.sound;}
        }
        /// <summary>
        /// Find Screen with a specific value in our List with the screens and returns the screen
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        public Screen FindScreen(ScreenName name)
        {
            // This returns the first screen with that name, or null when there is none.
            return this.ScreenList.Find(
                delegate(Screen s)
                {
                    return s.ScreenName == name;
                }
                );
        }

        
        /// <summary>
        /// Update the screen logic
        /// </summary>
        /// <param name="gameTime"></param>
        public void Update( GameTime gameTime)
        {
            //Get the keyboardState of the actual keyboard
            this.keyboardState = Keyboard.GetState();
            //Get the gamepad state of the first gamepad
            this.gamePadState = GamePad.GetState (PlayerIndex.One);

            

            // update all screens
            foreach (Screen screen in this.screenList)
            {
                // Only active screens update. A screen that is added or removed during the update
                // would break this foreach with an exception.
                if (screen.Active == true)
                {
                    screen.Update(gameTime);

                }
            }

            //Keep this frame's states, so a change during the update counts next frame
            oldGamePadState = this.gamePadState;
            
            oldKeyboardState = this.keyboardState;

            //After the update action, we have to set acceptButtonUsed to false
            this.acceptButtonUsedThisFrame = false;

        }
        
    }//--------------------------------------------------------------
}

/*
 * Builds the level description for a Levels value by switching on it and joining the static Name,
 * Player, Size and Info members of the matching LevelN class into labelled lines. It only reads
 * those static members and creates no level, so no map or game state is built. Adding a level
 * means adding both an enum value and a case here.
 */
using GameState;

namespace LevelDefs
{
	/// <summary>
	/// Displays different information about every level
	/// </summary>
	public class LevelInfo
	{
		/// <summary>
		/// Builds the text shown for a level on the selection screen from that level's Name,
		/// Player, Size and Info. An enum value without a case returns an empty string.
		/// </summary>
		public static string LevelInformation(Levels level)
		{
			// Stays the result if no case matches, so callers get text rather than null.
			string info = "";

			switch (level)
			{
				// Info follows its own heading line, so the line breaks inside it, such as the
				// four lines of Level5.Info, appear as further lines below "Level Info:".
				case Levels.level1:
					info =	"Name: " + Level1.Name + "\n" +
							"Player: " + Level1.Player + "\n" +
							"Size: " + Level1.Size + "\n" +
							"Level Info:\n" + Level1.Info;
					break;
				case Levels.level2:
					info =	"Name: " + Level2.Name + "\n" +
							"Player: " + Level2.Player + "\n" +
							"Size: " + Level2.Size + "\n" +
							"Level Info:\n" + Level2.Info;
					break;
				case Levels.level3:
					info =	"Name: " + Level3.Name + "\n" +
							"Player: " + Level3.Player + "\n" +
							"Size: " + Level3.Size + "\n" +
							"Level Info:\n" + Level3.Info;
					break;
				case Levels.level4:
					info =	"Name: " + Level4.Name + "\n" +
							"Player: " + Level4.Player + "\n" +
							"Size: " + Level4.Size + "\n" +
							"Level Info:\n" + Level4.Info;
					break;
				case Levels.level5:
					info =	"Name: " + Level5.Name + "\n" +
							"Player: " + Level5.Player + "\n" +
							"Size: " + Level5.Size + "\n" +
							"Level Info:\n" + Level5.Info;
					break;
				case Levels.level6:
					info =	"Name: " + Level6.Name + "\n" +
							"Player: " + Level6.Player + "\n" +
							"Size: " + Level6.Size + "\n" +
							"Level Info:\n" + Level6.Info;
					break;
				// For Level7 this gives "Player: 4" and "Size: Small". Player is an int property
				// that reads the class's private player field, and the string concatenation turns
				// it into text.
				case Levels.level7:
					info =	"Name: " + Level7.Name + "\n" +
							"Player: " + Level7.Player + "\n" +
							"Size: " + Level7.Size + "\n" +
							"Level Info:\n" + Level7.Info;
					break;
				case Levels.level8:
					info =	"Name: " + Level8.Name + "\n" +
							"Player: " + Level8.Player + "\n" +
							"Size: " + Level8.Size + "\n" +
							"Level Info:\n" + Level8.Info;
					break;
				case Levels.level9:
					info =	"Name: " + Level9.Name + "\n" +
							"Player: " + Level9.Player + "\n" +
							"Size: " + Level9.Size + "\n" +
							"Level Info:\n" + Level9.Info;
					break;
				case Levels.level10:
					info =	"Name: " + Level10.Name + "\n" +
							"Player: " + Level10.Player + "\n" +
							"Size: " + Level10.Size + "\n" +
							"Level Info:\n" + Level10.Info;
					break;
				case Levels.level11:
					info =	"Name: " + Level11.Name + "\n" +
							"Player: " + Level11.Player + "\n" +
							"Size: " + Level11.Size + "\n" +
							"Level Info:\n" + Level11.Info;
					break;
				case Levels.level12:
					info =	"Name: " + Level12.Name + "\n" +
							"Player: " + Level12.Player + "\n" +
							"Size: " + Level12.Size + "\n" +
							"Level Info:\n" + Level12.Info;
					break;
			}

			// Each case assigns once and breaks, so at most one level's text is returned.
			return info;
		}
	}
}

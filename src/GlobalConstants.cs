/// <summary>
/// Game-wide enumerations for camera position, difficulty, menu and window states, weapons, pets,
/// enemies, their deaths and animation names, and object kinds.
/// </summary>
public enum CameraDirection {Left, Center, Right}
public enum ComplexityLevel {Normal, Hard}
enum DataEnum {isGameStarted}
public enum Dragons {Fire, Poison, Ice}
/// <summary>
/// In the window enums Off = -1 stands for no window shown, which leaves the first real window at
/// value 0.
/// </summary>
public enum EditorMenuWindow {Off = -1, Main, PhysicsWindow, Level, Wave, Pack, PackEditor, Game}
public enum GameMenuWindows {Off = -1, Pause, SocialWindow, WeaponMenu, TutorialGame, NewMob, NewAch}
public enum GameWindows {Off = -1, Game, Pause, Complexity, Win, Loss}
public enum InfoWindows {Off = -1, Info, Confirm, NewMob, NewAch, NewStuff, TutorialGame, TutorialMenu}
/// <summary>
/// Last follows the real gun types, so its value equals their count, nine.
/// </summary>
public enum GunType {Revolver, Grenade, Uzi, Bazooka, Shotgun, TommyGun, GrenadeLauncher, M60, Bazooka4, Last}
public enum MainMenuWindows {Off = -1, Main, Options, Credits, Complexity, Confirm }
public enum MenuWindows {Off = -1, Main, Shop, LevelSelect, Options, Complexity, Game, FreeStars, Credits, Language, Upgrades, Win, Loss, Achivments, NewStuff, Info, Confirm, NotEnoughStars}
public enum Mob { Zombie, Zombie2, Fatty, Fatty2, Vampire, Vampire2, Fast, Fast2, Armored, Armored2 }
public enum MobDeath {ZombiWOHips, ZombieDeath, ZombieDeath1, ZombieDeath2, None}
/// <summary>
/// Last equals the number of real directions, two.
/// </summary>
public enum MobDirection {Left, Right, Last}
public enum ObjectType {Mob, Tower, Border, Weapon}
/// <summary>
/// The first twelve names match the weapon names; the four pose names Static, Idle_Hair, Walk and
/// None follow them.
/// </summary>
public enum PrincessAnimations {Slingshot, Bow, Revolver, Grenade, Boomerang, Uzi, Bazooka, Shotgun, 
								TommyGun, GrenadeLauncher, M60, Bazooka4, 
								Static, Idle_Hair, Walk, None}
public enum PetType {Dragon}
public enum SelectMenuWindows {Off = -1, Shop, LevelSelect, Complexity, FreeStars, Upgrades, Achivments, NotEnoughStars, Confirm, UpgradesDragons, BuyFull, Info}
/// <summary>
/// Last equals the count of super weapons, eight.
/// </summary>
public enum SuperWeapons {Cobble, Mine, Lightning, Airstrike, Slow, Freeze, Wall, Repair, Last}
public enum TouchableObjectType {Mob}
public enum Weapon {W1, W2}
public enum WindowType { Main, Popup, Info}
public enum ZombieAnimations {Walk, Drag, Hold, Fly, HitV, HitH, Kick, Up, None}

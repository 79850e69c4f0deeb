using UnityEngine;

//units of the level as the level file carries them; the game reads its units from region instead
public class Unit {
}

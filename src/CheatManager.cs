/*
 * Manager subclass with no members beyond the config stored by BaseManager.
 */
using UnityEngine;

public class CheatManager : BaseManager
{  
   
}

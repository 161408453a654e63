/*
 * Scrolls two text lines leftward as a looping ticker. The lines stay 1000 pixels apart, scaled by
 * Screen.width / 1024, and whichever line passes the left limit jumps to sit behind the other.
 */
using UnityEngine;
using UnityEngine.UI;

public class MovingText : MonoBehaviour
{
   public Text textLine1;
   public Text textLine2;

   /// <summary>
   /// Distance moved each frame rather than each second, so the scroll speed follows the frame
   /// rate.
   /// </summary>
   public float speed;
    
   // Use this for initialization
   void Start()
   {
      textLine2.transform.position = new Vector3(
          textLine1.transform.position.x + 1000 * Screen.width / 1024f, textLine2.transform.position.y, textLine2.transform.position.z);
   }

   // Update is called once per frame
   void Update()
   {
      textLine1.transform.position = new Vector3(
          textLine1.transform.position.x - speed, textLine1.transform.position.y, textLine1.transform.position.z);
      textLine2.transform.position = new Vector3(
          textLine2.transform.position.x - speed, textLine2.transform.position.y, textLine2.transform.position.z);
      // The limit also scales with width: at 2048 wide, a line wraps once it is below x = -900 and
      // reappears 2000 to the right of its partner.
      if (textLine1.transform.position.x < -450 * Screen.width / 1024f)
      {
         textLine1.transform.position = new Vector3(
          textLine2.transform.position.x + 1000 * Screen.width / 1024f, textLine1.transform.position.y, textLine1.transform.position.z);
      }
      if (textLine2.transform.position.x < -450 * Screen.width / 1024f)
      {
         textLine2.transform.position = new Vector3(
          textLine1.transform.position.x + 1000 * Screen.width / 1024f, textLine2.transform.position.y, textLine2.transform.position.z);
      }
   }
}

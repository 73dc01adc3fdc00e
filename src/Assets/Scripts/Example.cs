using UnityEngine;
using Soomla.Store;

/// <summary>
/// Example script to show basic usage of the SOOMLA Unity SDK.
/// </summary>
namespace Soomla.Store.Example
{
		public class Example : MonoBehaviour {

			/// <summary>
			/// Opens the SOOMLA example window as soon as the scene starts.
			/// </summary>
			void Start(){
				ExampleWindow.OpenWindow();
			}
		}
}

/*
 * Holds an empty MonoBehaviour shell with no behaviour of its own.
 */
using UnityEngine;
using UnityEngine.Events;
using SelvaTec.Advertie;
using SelvaTec.Common;
using SelvaTec.Player;

namespace SelvaTec.Director {
	public class BaseUI : MonoBehaviour {

		void Start() {

		}

		void Update() {

		}

	}
}

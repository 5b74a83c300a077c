/*
 * Keeps the global list of live interactive objects and a driver for them. Init subscribes to the
 * creation and destruction events once, guarded by a flag. The first created object spawns a
 * GameObject with InteractiveObjectUpdater, which updates every listed object each FixedUpdate.
 */
using System.Collections.Generic;
using UnityEngine;

namespace TPC_Controller.DZInteractiveObject {
	internal class Initializer {
		public static List<InteractiveObject> _allObjects = new List<InteractiveObject>();
		private static GameObject _updater = null;
		private static bool _initCompleted = false;

		public static void Init() {
			if (_initCompleted)
				return;
			_initCompleted = true;
			InteractiveObject.OnInteractiveObjectCreated += OnInteractiveObjectCreated;
			InteractiveObject.OnInteractiveObjectDestroyed += OnInteractiveObjectDestroy;
		}

		private static void OnInteractiveObjectCreated(InteractiveObject intrObj) {
			// The updater is built lazily on the first creation. It is rebuilt if Unity has
			// destroyed it, since a destroyed GameObject compares equal to null.
			if (_updater == null) {
				_updater = new GameObject("InteractiveObjectUpdater");
				_updater.AddComponent<InteractiveObjectUpdater>();
			}
			_allObjects.Add(intrObj);
		}

		private static void OnInteractiveObjectDestroy(InteractiveObject intrObj) {
			// Removing an object that is not listed simply does nothing.
			_allObjects.Remove(intrObj);
		}
	}
}

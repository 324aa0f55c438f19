/*
 * Serves battle random numbers from one static table of floats, filled lazily with 100 Unity
 * random values in [0, 1] or replaced by values loaded from an SFSArray. Reads cycle through the
 * table in order, so the same table read from the same index gives the same sequence.
 */
using System;
using UnityEngine;
using Sfs2X.Entities.Data;

namespace Battles {
    public class BattleRandomizer {
        private static float[] _myRandoms;
        private static int _randomIndex = 0;

        public BattleRandomizer() {
        }

        private static void createRandoms() {
            _myRandoms = null;
            _myRandoms = new float[100];
            for (int i = 0; i < _myRandoms.Length; i++) {
                _myRandoms[i] = UnityEngine.Random.Range(0f, 1f);
            }
        }

        public static float random {
            get {
                if (_myRandoms == null) {
                    createRandoms();
                }

                // The index advances before the read, so after a reset the first value returned is
                // element 1. With 100 values, calls return elements 1 to 99, then 0, 1 again.
                _randomIndex = _randomIndex + 1;
                if (_randomIndex >= _myRandoms.Length) {
                    _randomIndex = 0;
                }

                BattleBase.DebugText("BattleRandomizer->random (" + _randomIndex + ") - " + _myRandoms[_randomIndex].ToString());

                return _myRandoms[_randomIndex];
            }
        }

        public static void loadFromSFSArray(SFSArray toLoad) {
            var loaded = new float[toLoad.Size()];
            for (int i = 0; i < toLoad.Size(); i++) {
                loaded[i] = toLoad.GetFloat(i);
            }

            // Assigning through the property also resets the index to 0.
            myRandoms = loaded;
        }

        public static float[] myRandoms {
            get {
                if (_myRandoms == null) {
                    createRandoms();
                }
                return _myRandoms;
            }
            set {
                _randomIndex = 0;
                _myRandoms = value;
            }
        }
    }
}

/*
 * Exposes the stored components as an ObjectSequence array; the as-cast yields null when the
 * stored array is of another type.
 */
using UnityEngine;
using EduUtils.Visual;

public class ElementSequence : ObjectSequence {
  public ObjectSequence[] ElementSequences {
    get {
      return SavedComponents as ObjectSequence[];
    }
  }
}

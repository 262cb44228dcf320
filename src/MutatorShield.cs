/*
 * Boost card that raises the mutator manager's shield flag and lowers it only when base removal
 * runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class MutatorShield : Card {

    public override void Apply() {
        base.Apply();      
        references.mutatorManager.mutatorShield = true;
    }

    public override void Remove() {
        if (count >= maxCount) {
            base.Remove();
            references.mutatorManager.mutatorShield = false;
        }
    }
} 

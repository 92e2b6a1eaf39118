/*
 * Draws a random color phrase and a random form phrase for a question, each from its own
 * Randomizer, and returns them with the drawn indices. The caller uses the phrases as voice clip
 * names and the indices to pick matching child objects, so both arrays must line up with those
 * clips and children.
 */
using EduUtils.GameUtil;
using UnityEngine;


public class ShapesSoundComposition : MonoBehaviour {
    [Header("SHAPE COLOR ARRAY")] public string[] shapesColors = {
        "materiale albastre",
        "materiale galbene",
        "materiale mov",
        "materiale portocalii",
        "materiale rosii",
        "materiale roz",
        "materiale verzi"
    };

    [Header("SHAPE FORM ARRAY")] public string[] shapeForms = {
        "de forma triunghiulara",
        "de forma patrata",
        "de forma dreptunghiulara",
        "de forma circulara"
    };
    
    private Randomizer shapeColorsRandomnes;
    private Randomizer shapeFormsRandomnes;

    public void Awake() {
        // Built in Awake, so MakeSequence can't be called before this component has awoken.
        shapeColorsRandomnes = new Randomizer(this.shapesColors);
        shapeFormsRandomnes = new Randomizer(this.shapeForms);
    }
    
    public void Start() {
        
    }
    
    public string[] MakeSequence() {

        // An exhausted randomizer is refilled before drawing, so entries repeat only after its
        // pool runs out.
        if (!shapeColorsRandomnes.randomRule.hasNumbersLeft()) {
            shapeColorsRandomnes.randomRule.Reset();
        }
        if (!shapeFormsRandomnes.randomRule.hasNumbersLeft()) {
            shapeFormsRandomnes.randomRule.Reset();
        }

        string selectedColor = shapesColors[shapeColorsRandomnes.getRandom()];
        string selectedForm = shapeForms[shapeFormsRandomnes.getRandom()];
        // Entries 2 and 3 are the randomizers' last blocks as text; the caller parses them back
        // into the color and form indices.
        return new string[] {selectedColor, selectedForm, 
            shapeColorsRandomnes.randomRule.getLastBlock().ToString(),
            shapeFormsRandomnes.randomRule.getLastBlock().ToString()};
    }
}

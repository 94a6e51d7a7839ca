/*
 * Builds a random nonsense sentence each time the "Dodge" button is pressed on a MasonInput
 * component found by tag, and stores it in the ORK game variable "DialogueSentence". Update first
 * resolves the input component, retrying every frame until the tagged object exists. Once it has
 * one, each Dodge press calls pickWords to refill every word field, then picks one of 22 templates
 * that concatenates those fields. Each picked word carries its own trailing space, so templates
 * join them without adding separators. Nouns come from specialNouns when that array has entries,
 * otherwise from the built-in lists.
 */
using UnityEngine;
using UnityEngine.UI;

public class Concert_Random_Text_Script : MonoBehaviour {

    /// <summary>
    /// When this has entries, every noun slot is drawn from it instead of the built-in nouns, and
    /// no prefix is ever added; when its length is zero, the built-in nouns and prefixes are used.
    /// </summary>
    public string[] specialNouns;

    //word types
    string know;
    /// <summary>
    /// This and the word fields below are all overwritten by pickWords before every sentence, so no
    /// word carries over between presses; each ends in a space except nounNoSpace.
    /// </summary>
    string noun;
    string noun2;
    string noun3;
    string noun4;
    /// <summary>
    /// Has no trailing space so templates can attach "s" or "'s" directly, as in "worm" becoming
    /// "worms that".
    /// </summary>
    string nounNoSpace;
    string verb;
    string verb2;
    string verb3;
    /// <summary>
    /// Holds a third-person form: a stem from verbs_S_Array plus "s ", so "caresse" becomes
    /// "caresses ".
    /// </summary>
    string verb_S;
    string verb_S2;
    string adjective;
    string adjective2;
    string preposition;
    string preposition2;
    string preposition3;
    string conjunction;
    string determiner;
    string determiner2;
    string determiner3;
    string prefix;
    string prefix2;
    string prefix3;
    string pronoun;
    string pronounI_You_They;
    string posPronoun;
    string negative;
    string notNever;

    string adverb;
    string adverb2;
    string endingAddOn;
    string sentence;
    string sentenceCapitalized;

    /// <summary>
    /// Holds 1 to 22 and selects which template branch in Update builds the sentence.
    /// </summary>
    int sentenceType;
    string suffixedAdjective;
    /// <summary>
    /// Scratch roll from 0 to 24, reused for both adjectives.
    /// </summary>
    int adjectiveRandomNumber;

    /// <summary>
    /// Set in Start or Update; while it is null, Update only keeps searching and no sentence is
    /// made.
    /// </summary>
    MasonInput myMasonInput;



    //arrays
    //master noun list
    string[] nounsArray = new string[] {"skill", "TV", "foam", "hum", "glove", "beam", "hand", "heart", "face", "ship", "day", "wind", "air", "song", "odor", "doubt", "grief", "tree", "sun", "show", "trouble", "crowd", "craft", "glove", "weapon", "spot", "edge", "river", "circle", "floor", "number", "animal", "coma", "meteor", "good", "mind", "fort", "dog", "land", "idea", "radar", "silk", "plate", "wing", "drill", "cave", "person", "mirror", "furnace", "skeleton", "fountain", "delusion", "spell", "ocean", "truth", "product", "extension", "insect", "creature", "plan", "life", "beast", "hope", "gland", "doom", "season", "corrosion", "passion", "fate", "vessel", "pain", "struggle", "chemical", "tooth", "ray", "spirit", "feeling", "dirt", "vacuum", "engine", "machine", "wheel", "fat", "memory", "apparel", "act", "road", "noise", "dome", "being", "tendency", "patch", "hand", "worm", "stone", "color", "crystal", "fire", "furniture", "world", "nerve", "field", "heart", "work" }; 

    string[] verbsArray = new string[] {"melt", "sigh", "change", "traverse", "shower", "bank", "rob", "cull", "regret", "view", "vex", "usurp", "tie", "morph", "steal", "attack", "address", "seal", "bind", "bounce", "orbit", "drive", "steer", "burn", "speak", "depress", "drill", "become", "try", "indulge", "lament", "caress", "exalt", "destroy", "avenge", "explode", "deceive", "shun", "manifest", "witness", "actualize", "embrace", "levitate", "pardon", "banish", "falsify", "pilot", "consider", "render", "forget", "remember", "approach", "castigate", "liquify", "debase", "sing", "hydrate", "chill", "rescue", "hoist", "extrude", "desire", "impede", "thrum", "suffer", "texturize", "bungle", "dance", "beat", "soak", "work", "calm", "tether", "blast", "digest", "rock", "roll", "sustain", "gather", "exhume", "rehydrate", "prepare", "purify", "dance", "mow", "sample", "check"};


    /// <summary>
    /// Stems are spelled so that appending "s" gives a correct third-person form, which is why
    /// entries such as "trie" and "banishe" appear.
    /// </summary>
    string[] verbs_S_Array = new string[] {"swat", "melt", "sigh", "cull", "tie", "morph", "steal", "attack", "seal", "bind", "orbit", "drive", "steer", "burn", "depresse", "drill", "become", "trie", "indulge", "lament", "caresse", "exalt", "destroy", "avenge", "explode", "stretche", "deceive", "shun", "manifest", "witnesse", "actualize", "embrace", "levitate", "pardon", "banishe", "falsifie", "pilot", "consider", "render", "forget", "remember", "approache", "castigate", "liquifie", "debase", "sing", "hydrate", "chill", "rescue", "hoist", "extrude", "desire", "impede", "thrum", "suffer", "texturize", "bungle", "dance", "beat", "soak", "work", "calm", "tether", "blast", "digest", "rock", "roll", "sustain", "gather", "exhume", "rehydrate", "prepare", "purifie", "dance", "mow", "sample", "check"};

    /// <summary>
    /// Used for 24 of every 25 adjectives on average; the rest are built from a noun plus a suffix.
    /// </summary>
    string[] adjectivesArray = new string[] {"small", "big", "screeching", "expensive", "soft", "pendent", "silent", "salubrious", "glorious", "true", "weak", "wholesome", "myriad", "pitious", "late", "isolate", "weightless", "dark", "creeping", "ugly", "useless", "useful", "used", "smooth", "charred", "silent", "blind", "useless", "basic", "evolved", "vital", "fallen", "mortal", "shining", "joyful", "austere", "melancholy", "massive", "effulgent", "wandering", "gentle", "weaponized", "sentimental", "correct", "motile", "youthful", "incomplete", "haughty", "furtive", "vital", "offending", "pungent", "shriveled", "noisome", "hallowed", "flabby", "mechanized", "little", "burning", "fatal", "elusive", "merry", "malleable", "juicy", "televised", "sphere-like", "modified", "augmented", "noble", "pneumatic", "tolerable", "psychic", "operational", "bad", "nodulous", "cycloid", "forbidden", "lurid", "fine", "platinum", "turgid", "blue", "monochrome", "spreading", "mutant", "revolving", "corporeal", "hideous", "mild", "shrunken", "concrete", "abstract", "glum", "petty", "clean", "mutable", "spongy", "scaly", "tendrillar", "larger", "liquid", "solid", "gaseous", "storied", "destroyed", "wrecked", "discolored" };

    string[] prepositionsArray = new string[] {"here in", "for", "above", "below", "amidst", "near", "far beyond", "inside", "thanks to", "out of", "despite", "atop", "in", "beside", "of", "with", "outside", "down in", "at"};

    string[] adverbsArray = new string[] {"regrettably", "surely", "always", "foolishly", "verily", "dryly", "hotly", "thinly", "strongly", "visibly", "slowly", "grimly", "greatly", "mostly", "partially", "totally", "blatantly", "utterly", "rapidly", "heedlessly", "crudely", "mercifully", "delicately", "wrongly", "vainly", "horribly", "wonderfully", "intentionally", "totally"};

    string[] conjunctionsArray = new string[] {"or", "and", "but", "yet"};

    /// <summary>
    /// Repeats weight the draw: "the" appears five times and "a" four times among 18 entries, so
    /// half of all determiners are one of those two.
    /// </summary>
    string[] determinersArray = new string[] {"my", "its", "your", "our", "their", "the", "this", "that", "another", "a","one's", "a", "a", "a","the","the","the","the"};

    string[] possessivePronounsArray = new string[] {"yours", "ours", "its", "another's", "mine"};

    string[] negativesArray = new string[] {"don't", "never", "decline to", "refuse to"};

    string[] notNeverArray = new string[] {"not", "never", "against", "opposed to"};

    string[] pronounsArray = new string[] {"one", "no one", "it", "nobody", "somebody", "someone", "something", "nothing"};

    string[] pronounsI_You_TheyArray = new string[] {"I", "you", "they"};

    string[] numbersArray = new string[] {"one", "two", "three", "four", "five", "six", "seven", "eight", "nine", "ten", "eleven", "twelve"}; 

    string[] knowArray = new string[] {"know", "understand", "recognize", "comprehend", "perceive", "notice"};

    /// <summary>
    /// Complete endings with their own punctuation, used by templates 18 and 19 in place of a final
    /// period.
    /// </summary>
    string[] endingAddOnArray = new string[] {"but at what cost?", "and who is to blame?", "ah but so it goes.", "as the sage foretold.", "so there it is.", "and that's just how it is!", "I tell you.", "OK?"};

    /// <summary>
    /// Appended straight onto a built-in noun with no separator, so "stone" plus "ish" gives
    /// "stoneish".
    /// </summary>
    string[] suffixArrayNounToAdjective = new string[] {"oid", "like", "ish", "y", "less", "ful"};

    string[] prefixArray = new string[] {"doom", "moon", "hydro", "anti", "auto", "bi", "contra", "hemi", "hyper", "hypo", "macro", "mini", "meso", "mono", "multi", "over", "para", "super", "quasi", "post", "semi", "pseudo", "tri", "ultra", "sub", "proto", "un"};

    /// <summary>
    /// Percent chance, against a roll of 0 to 99, that a built-in noun gets a hyphenated prefix:
    /// only rolls 0 to 4 qualify, so 5 in 100.
    /// </summary>
    int prefixProbability = 5;
    /// <summary>
    /// This starting value is never read, because pickWords rolls a new value before each
    /// comparison.
    /// </summary>
    int prefixRandomRoll = 5;


    // Use this for initialization
    void Start () {
        // Start tries only once; if no object has the tag yet, Update keeps retrying each frame.
        if(GameObject.FindGameObjectWithTag("MasonInputGO_Tag") != null)
        {
            myMasonInput = GameObject.FindGameObjectWithTag("MasonInputGO_Tag").GetComponent<MasonInput>();
        }
        
    }

    // Update is called once per frame
    void Update () {

        // Nothing else runs until the component is found, so Dodge presses before then produce no
        // sentence.
        if (myMasonInput == null)
        {
            if (GameObject.FindGameObjectWithTag("MasonInputGO_Tag") != null)
            {
                myMasonInput = GameObject.FindGameObjectWithTag("MasonInputGO_Tag").GetComponent<MasonInput>();
            }
        }
        else if (myMasonInput.GetButtonDown("Dodge"))
        {

            // Words must be picked before the template is built, since every branch reads the
            // fields pickWords fills.
            pickWords();
            // Unity's integer Random.Range excludes its upper bound, so this yields 1 to 22, and
            // every value has a branch below.
            sentenceType = Random.Range(1, 23);

            if (sentenceType == 1)
            {
                sentence = preposition + determiner + noun + ", " + determiner2 + adverb + adjective + noun2 + verb_S + determiner3 + noun3 + ".";
            }
            else if (sentenceType == 2)
            {
                sentence = adverb + verb + determiner + noun + preposition + determiner2 + adjective + noun2 + ".";
            }
            else if (sentenceType == 3)
            {
                // The object is a bare noun with no determiner.
                sentence = pronounI_You_They + negative + verb + noun + ".";
            }
            else if (sentenceType == 4)
            {
                // "is " is written with its own trailing space because noun already ends in a
                // space.
                sentence = determiner + noun + "is " + posPronoun + ", " + conjunction + pronoun + verb_S + determiner2 + adjective + noun2 + ".";
            }
            else if (sentenceType == 5)
            {
                sentence = verb + determiner + noun + ", " + negative + know + determiner2 + noun2 + ".";
            }
            else if (sentenceType == 6)
            {
                // pronounI_You_They is used twice, so the same pronoun opens both clauses.
                sentence = "When " + pronounI_You_They + verb + preposition + determiner + noun2 + pronounI_You_They + know + noun3 + "is " + adjective + preposition2 + noun4 + ".";
            }
            else if (sentenceType == 7)
            {
                sentence = verb + determiner + noun + "and " + adverb + verb2 + noun2 + ".";
            }
            else if (sentenceType == 8)
            {
                // verb3 is read only here and in template 10.
                sentence = verb3 + noun3 + preposition + "the " + noun2 + "-- " + preposition2 + determiner + noun + ".";
            }
            else if (sentenceType == 9)
            {
                sentence = adverb + conjunction + adverb2 + ", " + verb + determiner + adjective + noun + ".";
            }
            else if (sentenceType == 10)
            {
                // nounNoSpace plus "s that" forms a plural, so "dog" gives "dogs that".
                sentence = adverb2 + verb3 + nounNoSpace + "s that " + adverb + verb + noun + ".";
            }
            else if (sentenceType == 11)
            {
                sentence = determiner + noun + "is " + posPronoun + "... " + adverb + ".";
            }
            else if (sentenceType == 12)
            {
                sentence = verb + preposition + determiner + adjective + noun + ", " + preposition2 + determiner2 + adjective2 + noun2 + ".";
            }
            else if (sentenceType == 13)
            {
                // nounNoSpace plus "'s " forms a possessive in front of noun.
                sentence = preposition + determiner + noun3 + ", " + determiner2 + nounNoSpace + "'s " + noun + verb_S + determiner3 + noun2 + ".";
            }
            else if (sentenceType == 14)
            {
                // Only the first character of the whole string is capitalized later, so the second
                // and third parts stay lowercase after their periods.
                sentence = noun + ". " + noun2 + ". " + determiner + adjective + noun3 + ".";
            }
            else if (sentenceType == 15)
            {
                sentence = pronounI_You_They + verb + conjunction + verb2 + ". ";
            }

            else if (sentenceType == 16)
            {
                // determiner appears twice, so both positions get the same word.
                sentence = preposition + determiner + noun + ", " + determiner2 + noun3 + adverb + verb_S + determiner + noun2 + ". ";
            }

            else if (sentenceType == 17)
            {
                sentence = pronounI_You_They + know + determiner + adjective + noun + "is " + notNever + determiner2 + adjective2 + noun2 + ". ";
            }

            else if (sentenceType == 18)
            {
                // Ends with endingAddOn, which supplies the closing punctuation.
                sentence = "how " + adverb + determiner + noun + verb_S + determiner2 + noun2 + ", " + endingAddOn;
            }

            else if (sentenceType == 19)
            {
                sentence = nounNoSpace + "s " + negative + verb + determiner + noun2 + ", " + endingAddOn;
            }
            else if (sentenceType == 20)
            {
                // determiner again appears twice; verb_S and verb_S2 are drawn separately, so the
                // two third-person verbs can differ.
                sentence = determiner + noun + "to " + verb + determiner + noun4 + verb_S + ", " + conjunction + adverb + verb_S2 + determiner2 + noun2 + "of " + noun3 + ".";
            }
            else if (sentenceType == 21)
            {
                sentence = noun3 + adverb + verb_S + determiner + noun + preposition + determiner2 + adjective + noun2 + ".";
            }
            else if (sentenceType == 22)
            {
                // The only template that reads preposition3.
                sentence = determiner + noun + verb_S + preposition3 + noun2 + ", " + adverb + adjective + ", " + preposition + determiner2 + noun3 + ".";  
            }


            // Uppercases just the first character; every template begins with a non-empty word, so
            // sentence[0] exists.
            sentenceCapitalized = char.ToUpper(sentence[0]) + sentence.Substring(1);
            // Stores the result under the key "DialogueSentence" in ORK's game variables, where
            // other code can read it.
            ORKFramework.ORK.Game.Variables.Set("DialogueSentence", sentenceCapitalized);
        }
	}



    /// <summary>
    /// Fills every word field with a fresh random pick; each Random.Range call uses the array
    /// length as its exclusive upper bound, so any index of that array can come up.
    /// </summary>
    void pickWords()
    {
        // The ending and the know verb are drawn before the noun branch and are not affected by
        // it.
        endingAddOn = endingAddOnArray[Random.Range(0, endingAddOnArray.Length)];
        know = knowArray[Random.Range(0, knowArray.Length)] + " ";

        // A length of zero selects the built-in nouns with the chance of a prefix.
        if (specialNouns.Length == 0)
        {
            // Each of the four noun slots rolls independently, so any mix of prefixed and plain
            // nouns is possible.
            prefixRandomRoll = Random.Range(0, 100);

            if (prefixRandomRoll < prefixProbability)
            {
                // For example "ultra" + "-" + "beam" + " " gives "ultra-beam ".
                noun = prefixArray[Random.Range(0, prefixArray.Length)] + "-" + nounsArray[Random.Range(0, nounsArray.Length)] + " ";
            }
            else
            {
                noun = nounsArray[Random.Range(0, nounsArray.Length)] + " ";
            }

            prefixRandomRoll = Random.Range(0, 100);
            
            if (prefixRandomRoll < prefixProbability)
            {
                noun2 = prefixArray[Random.Range(0, prefixArray.Length)] + "-" + nounsArray[Random.Range(0, nounsArray.Length)] + " ";
            }
            else
            {
                noun2 = nounsArray[Random.Range(0, nounsArray.Length)] + " ";
            }

            prefixRandomRoll = Random.Range(0, 100);
            
            if (prefixRandomRoll < prefixProbability)
            {
                noun3 = prefixArray[Random.Range(0, prefixArray.Length)] + "-" + nounsArray[Random.Range(0, nounsArray.Length)] + " ";
            }
            else
            {
                noun3 = nounsArray[Random.Range(0, nounsArray.Length)] + " ";
            }

            prefixRandomRoll = Random.Range(0, 100);
            
            if (prefixRandomRoll < prefixProbability)
            {
                noun4 = prefixArray[Random.Range(0, prefixArray.Length)] + "-" + nounsArray[Random.Range(0, nounsArray.Length)] + " ";
            }
            else
            {
                noun4 = nounsArray[Random.Range(0, nounsArray.Length)] + " ";
            }

            // nounNoSpace never gets a prefix and has no trailing space.
            nounNoSpace = nounsArray[Random.Range(0, nounsArray.Length)];


        }
        else
        {
            // Each draw is independent, so two slots can hold the same special noun.
            noun = specialNouns[Random.Range(0, specialNouns.Length)] + " ";
            noun2 = specialNouns[Random.Range(0, specialNouns.Length)] + " ";
            noun3 = specialNouns[Random.Range(0, specialNouns.Length)] + " ";
            noun4 = specialNouns[Random.Range(0, specialNouns.Length)] + " ";
            nounNoSpace = specialNouns[Random.Range(0, specialNouns.Length)];
        }

        verb = verbsArray[Random.Range(0, verbsArray.Length)] + " ";
        verb2 = verbsArray[Random.Range(0, verbsArray.Length)] + " ";
        verb3 = verbsArray[Random.Range(0, verbsArray.Length)] + " ";
        // Ten stems appear only in verbs_S_Array and not in verbsArray, such as "swat" and
        // "stretche", so this list is not a plain copy of the base-form list.
        verb_S = verbs_S_Array[Random.Range(0, verbs_S_Array.Length)] + "s ";
        verb_S2 = verbs_S_Array[Random.Range(0, verbs_S_Array.Length)] + "s ";

        // Only a roll of 0 out of 0 to 24 builds a noun-derived adjective, a 1 in 25 chance.
        adjectiveRandomNumber = Random.Range(0, 25);
        if (adjectiveRandomNumber >= 1)
        {
            adjective = adjectivesArray[Random.Range(0, adjectivesArray.Length)] + " ";
        }
        else
        {
            // For example "crystal" + "oid" + " " gives "crystaloid ".
            suffixedAdjective = nounsArray[Random.Range(0, nounsArray.Length)] + suffixArrayNounToAdjective[Random.Range(0, suffixArrayNounToAdjective.Length)] + " ";
            adjective = suffixedAdjective;
        }

        // adjective2 gets its own roll, so the two adjectives can come from different branches.
        adjectiveRandomNumber = Random.Range(0, 25);
        if (adjectiveRandomNumber >= 1)
        {
            adjective2 = adjectivesArray[Random.Range(0, adjectivesArray.Length)] + " ";
        }
        else
        {
            suffixedAdjective = nounsArray[Random.Range(0, nounsArray.Length)] + suffixArrayNounToAdjective[Random.Range(0, suffixArrayNounToAdjective.Length)] + " ";
            adjective2 = suffixedAdjective;
        }
        
        preposition = prepositionsArray[Random.Range(0, prepositionsArray.Length)] + " ";
        preposition2 = prepositionsArray[Random.Range(0, prepositionsArray.Length)] + " ";
        preposition3 = prepositionsArray[Random.Range(0, prepositionsArray.Length)] + " ";
        conjunction = conjunctionsArray[Random.Range(0, conjunctionsArray.Length)] + " ";
        adverb = adverbsArray[Random.Range(0, adverbsArray.Length)] + " ";
        adverb2 = adverbsArray[Random.Range(0, adverbsArray.Length)] + " ";
        // Three independent determiner draws; they may repeat the same word.
        determiner = determinersArray[Random.Range(0, determinersArray.Length)] + " ";
        determiner2 = determinersArray[Random.Range(0, determinersArray.Length)] + " ";
        determiner3 = determinersArray[Random.Range(0, determinersArray.Length)] + " ";
        pronoun = pronounsArray[Random.Range(0, pronounsArray.Length)] + " ";
        pronounI_You_They = pronounsI_You_TheyArray[Random.Range(0, pronounsI_You_TheyArray.Length)] + " ";
        posPronoun = possessivePronounsArray[Random.Range(0, possessivePronounsArray.Length)] + " ";
        negative = negativesArray[Random.Range(0, negativesArray.Length)] + " ";
        notNever = notNeverArray[Random.Range(0, notNeverArray.Length)] + " ";

    }



}

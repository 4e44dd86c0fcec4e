// Stand-in for Unity's API, written for this project: the TextMeshPro components that the scripts use.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Behaviour
    {
        public string text;
    }

    public class TMP_InputField : Behaviour
    {
    }
}

/*
 * Chooses a data template for each tutorial item according to its Type, returning one of three
 * template properties that the consumer assigns. TutorialItem and TutorialTypeEnum, nested here,
 * define the items this selector recognises.
 */
using System;
using Xamarin.Forms;

namespace Galdadex.Components
{
    public class TutorialDataTemplateSelector : DataTemplateSelector
    {
        public DataTemplate TutorialStep1Template { get; set; }
        public DataTemplate TutorialStep2Template { get; set; }
        public DataTemplate TutorialLoginTemplate { get; set; }

        public class TutorialItem
        {
            public TutorialTypeEnum Type
            {
                get;
                set;
            }
        }

        public enum TutorialTypeEnum
        {
            Step1,
            Step2,
            Login
        }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            // Items of any other type, and null, skip the switch and get null.
            var tutorialItem = item as TutorialItem;
            if (tutorialItem != null)
            {
                switch (tutorialItem.Type)
                {

                    // Each case returns whatever the matching property holds, which is null if it
                    // was never set.
                    case TutorialTypeEnum.Step1: return TutorialStep1Template;
                    case TutorialTypeEnum.Step2: return TutorialStep2Template;
                    case TutorialTypeEnum.Login: return TutorialLoginTemplate;
                }
            }

            // Also reached for a Type value outside the three named members, such as an integer
            // cast to the enum.
            return null;
        }
    }
}

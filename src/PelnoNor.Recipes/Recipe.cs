/*
 * Basic IRecipe implementation: the constructor fixes the product string, trigger-action pairs and
 * icon path, while name, description and removable flag stay settable afterward.
 */
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;
using System;
using System.Collections.Generic;

namespace PelnoNor.Recipes {
    public class Recipe : IRecipe {
        public string Name { get; set; } = "";
        public string Description { get; set; } = "";
        /// <summary>
        /// Recipes start out removable unless a caller sets this to false.
        /// </summary>
        public bool Removable { get; set; } = true;

        public string IconPath { get; }

        public string ProductUniqueString { get; }

        public List<Tuple<TriggerPath, List<ActionData>>> TriggerActionLists { get; }

        /// <summary>
        /// When iconPath is omitted, the icon falls back to "RecipeDefaultIcon".
        /// </summary>
        public Recipe(string productUniqueString, List<Tuple<TriggerPath, List<ActionData>>> triggerActionLists, string iconPath = "RecipeDefaultIcon") {
            this.IconPath = iconPath;
            this.ProductUniqueString = productUniqueString;
            // The caller's list is stored by reference, so later changes to it appear here.
            this.TriggerActionLists = triggerActionLists;

        }
    }
}

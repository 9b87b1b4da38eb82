/*
 * Describes a recipe: an editable name, description and removable flag, a fixed icon and product
 * string, and trigger paths each paired with their actions.
 */
using PelnoNor.Providers;
using PelnoNor.Providers.Actions;
using System;
using System.Collections.Generic;

namespace PelnoNor.Recipes {
   public interface IRecipe {
        string Name { get; set; }
        string Description { get; set; }

        bool Removable { get; set; }

        string IconPath { get; }
        string ProductUniqueString { get; }

        /// <summary>
        /// Each tuple pairs one trigger path with the list of actions attached to it.
        /// </summary>
        List<Tuple<TriggerPath, List<ActionData>>> TriggerActionLists { get; }
    }
}

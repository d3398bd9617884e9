/*
 * Manages the quick-item categories in edit mode, creating, renaming and removing entries in
 * vm.QuickCategories while moving vm.CurrentCategory and the ChosenCategory flags along. Each
 * change sets QuickItemsIsEdited, and Save and Exit then serializes both the categories and the
 * bar buttons into the branch settings.
 */
using PosExecutable.Controls;
using PosExecutable.Controls.Base;
using PosExecutable.Models;
using ZenmeTor.Service;
using ZenmeTor.System;
using Xpress.Models;
using System.Linq;
using System.Collections.Generic;
using System;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using WPFLocalizeExtension.Engine;

namespace Xpress.Controls.Base;

public partial class QuickItemEditCategories : UserControl
{
    private MainControlViewModel vm => (MainControlViewModel)DataContext;
    public QuickItemEditCategories()
    {
        InitializeComponent();
    }

    private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
    {
        var item = (FrameworkElement)e.OriginalSource;

        if (item.DataContext is not Category)
            return;

        if (item.DataContext is not Category category) return;
        vm.CurrentCategory = category;
    }

    /// <summary>
    /// Saves the category list, and the bar's buttons that the edit grid's other editor edits under
    /// the same flag, as JSON in the branch settings only when something changed, then always
    /// returns to the sale screen.
    /// </summary>
    private async void SaveAndExit_OnClick(object sender, RoutedEventArgs e)
    {
        if (vm.QuickItemsIsEdited == true)
        {
            var capi = MainLayout.GetApi;
            var str = Newtonsoft.Json.JsonConvert.SerializeObject(vm.QuickCategories);

            vm.BranchConfig!.QuickJson = str;
            vm.BranchConfig.QuickItems = Newtonsoft.Json.JsonConvert.SerializeObject(vm.QuickItemBarItems);
            await capi.Update(vm.BranchConfig);
            
            vm.QuickItemsIsEdited = false;
        }

        vm.setMainLayoutVisibility(MainLayoutGrid.PosGrid);
    }
    
    private void CreateCategoryButton_OnClick(object sender, RoutedEventArgs e)
    {
        var dialog = new DialogPrompt(LocalizeDictionary.Instance.GetLocalizedObject("CreateCategory", null, LocalizeDictionary.Instance.Culture).ToString(), MessageType.Category, MessageButtons.Ok, true, null);
        if (dialog.ShowDialog() == true)
        {
            Category category = new Category();
            
            // A new category gets 36 empty slots with positions 0 through 35, no product, a white
            // background and black text.
            List<QuickItem> quickItems = Enumerable.Range(0, 36).Select(q => new QuickItem
            {
                Position = q++,
                Product = null,
                Text = "",
                Color = "White",
                Item = "",
                TextColor = "Black"
            }).ToList();

            category.Name = dialog.resultText;
            category.ChosenCategory = true;
            category.QuickItems = quickItems;

            // Index of the current category, taken before the Add. IndexOf gives -1 when there is
            // none, and Math.Max turns that into 0, so the first category is unflagged instead.
            var last = Math.Max(vm.QuickCategories.IndexOf(vm.CurrentCategory), 0);
            
            vm.QuickCategories.Add(category);
            vm.QuickCategories[last].ChosenCategory = false;
            vm.CurrentCategory = category;
           
            vm.QuickItemsIsEdited = true;
        }
    }

    private void RemoveCategoryButton_OnClick(object sender, RoutedEventArgs e)
    {
        int position;
        int lastPosition = 0;
        
        var dialog = new DialogPrompt(LocalizeDictionary.Instance.GetLocalizedObject("RemoveCategoryWarning", null, LocalizeDictionary.Instance.Culture).ToString(), MessageType.Warning, MessageButtons.YesNo, true, null);
        if (dialog.ShowDialog() == true)
        {
            // The last remaining category is never removed; the prompt has already been confirmed,
            // so this returns without a message.
            if (vm.QuickCategories.Count() == 1) return;
                    
            // Picks the neighbour to select before the current category is removed, while the
            // indexes still include it: the previous category, or the second one when the first is
            // removed. With [A, B, C], removing A selects B, and removing C also selects B.
            for (int i = 0; i < vm.QuickCategories.Count(); i++)
                if (vm.QuickCategories.ElementAt(i) == vm.CurrentCategory)
                {
                    position = i;
                    if (i == 0)
                    {
                        lastPosition = 1;
                    }
                    else
                    {
                        lastPosition = position-1;
                    }
                }
            
            var nextCategory = vm.QuickCategories.ElementAt(lastPosition);
            nextCategory.ChosenCategory = true;
            vm.QuickCategories.Remove(vm.CurrentCategory);
            vm.CurrentCategory = nextCategory;
            vm.QuickItemsIsEdited = true;
        }
    }
    
    private void EditCategoryButton_OnClickCategoryButton_OnClick(object sender, RoutedEventArgs e)
    {
        var dialog = new DialogPrompt(LocalizeDictionary.Instance.GetLocalizedObject("ChangeCategory", null, LocalizeDictionary.Instance.Culture).ToString(), MessageType.Category, MessageButtons.Ok, true, null);
        if (dialog.ShowDialog() == true)
        {
            // Renames the current category in place; the new name is stored only when Save and
            // Exit runs.
            vm.CurrentCategory!.Name = dialog.resultText;
            vm.QuickItemsIsEdited = true;
        }
    }
}

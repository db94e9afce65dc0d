using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace DM65DeskTop.UserDefineControls
{
    /// <summary>
    /// The meter screen: the reading of the current function and its six soft keys.
    /// </summary>
    public partial class ShowPanel : UserControl
    {
        private readonly List<MenuButton> menuButtons;

        public ShowPanel()
        {
            InitializeComponent();
            menuButtons = new List<MenuButton>() { menuButton1, menuButton2, menuButton3, menuButton4, menuButton5, menuButton6 };
        }

        public void BindPanelData(ShowPanelData panelData)
        {
            DataContext = panelData;
        }

        public void Clear()
        {
            DataContext = null;
            showNumberControl.Clear();
        }

        public void BindMenuListData(MenuListData menuListData)
        {
            menuListData.BindToMenuPanel();
        }

        /// <summary>
        /// Puts the keys on the soft keys in order and blanks the rest.
        /// </summary>
        public void BindMenuListData(List<MenuButtonData> menuButtonDataList)
        {
            for (int i = 0; i < menuButtons.Count; i++)
            {
                var buttonData = i < menuButtonDataList.Count ? menuButtonDataList[i] : null;
                menuButtons[i].buttonData = buttonData;
                menuButtons[i].DataContext = buttonData?.menuBindData;
            }
        }

        public void ClearMenuList()
        {
            BindMenuListData(new List<MenuButtonData>());
        }

        /// <summary>
        /// Shows rangeStr as a caption over the first rangeCount soft keys; none when it is empty.
        /// </summary>
        public void BindRangeCntrolData(string rangeStr, int rangeCount)
        {
            rangeCaption.Text = rangeStr;
            rangeCaption.Visibility = rangeStr.IsNullorEmpty() || rangeCount <= 0 ? Visibility.Collapsed : Visibility.Visible;
            Grid.SetColumnSpan(rangeCaption, System.Math.Max(rangeCount, 1));
        }

        public void SetRunStop(RunStopState state, string text)
        {
            runStopText.Text = text;
        }
    }
}

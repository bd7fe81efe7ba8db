using System;
using System.ComponentModel;
using System.Windows;
using ObmeRia.Model;

namespace ObmeRia.MView
{
    /// <summary>
    /// Program-wide state for bindings: IsINetAvailable follows the main state of the running
    /// program (its IOM2b_ModelMain), from the first read on.
    /// </summary>
    public class ViewModelManage : INotifyPropertyChanged
    {
        private bool _isINetAvailable;
        private IVMLOM2bMainManagement _mainState;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsINetAvailable
        {
            get
            {
                Attach();
                return _isINetAvailable;
            }
        }

        private void Attach()
        {
            if (_mainState != null)
                return;
            IOM2b_ModelMain model = Application.Current as IOM2b_ModelMain;
            if (model == null)
                return;
            _mainState = model.GetMainStateMgmt();
            if (_mainState == null)
                return;
            _mainState.MainStateChanged += MainState_Changed;
            VMDMain current = _mainState.CurrentMainState;
            _isINetAvailable = current != null && current.INetAvailable == true;
        }

        private void MainState_Changed(object sender, VMDMainStateEventArgs e)
        {
            bool online = e._newState != null && e._newState.INetAvailable == true;
            if (online == _isINetAvailable)
                return;
            _isINetAvailable = online;
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs("IsINetAvailable"));
        }
    }
}

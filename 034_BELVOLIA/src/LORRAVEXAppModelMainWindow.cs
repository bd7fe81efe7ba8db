namespace BELVOLIA
{
	using ObmeRia.Model;
	using System.Windows.Threading;
	using MViewN;
	using ObmeRia.ViewModelI;
	using System.Windows.Shell;
	using ObmeRia.ViewModel;
	using System.Windows;
	using System.Windows.Controls;



    
}

/*
 * Delegate in the TryGet shape: it returns a bool and hands the string out through value.
 */
using System.Diagnostics.CodeAnalysis;
using CommunityToolkit.Mvvm.ComponentModel;

namespace GarsaTec.ViewModels;

public delegate bool TryGetSetting(out string value);

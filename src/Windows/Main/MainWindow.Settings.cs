/*
 * Handles settings menu actions: backup creates a cloud file and reports success or the error,
 * restore opens a modal window, and the Offline and Online items post the web-socket state-changed
 * notification with false or true to the default notification center.
 */
using com.nortetor.cordage.readycloud;
using ReadyShipper.Windows.Dialogs.Information;
using ReadyShipper.Windows.Settings;
using System;
using System.Windows;

namespace ReadyShipper.Windows.Main
{
    public partial class MainWindow
    {
        private void BackupSettingsClickHandler()
        {
            try
            {
                // Any exception from creating the cloud file skips the success dialog and is
                // logged and shown with its message.
                CloudFileService.create();
                new InformationDialog("Settings were backed up successfully.", "Information").ShowDialog();
            }
            catch (Exception ex)
            {
                ex.Log("Unable to back up settings.");
                AddErrorLogWithDispatcher($"Unable to back up settings. Reason: {ex.Message}");
            }
        }

        private void RestoreSettingsClickHandler()
        {
            new RestoreSettingsWindow().ShowDialog();
        }

        private void MenuItem_Offline_OnClick(object sender, RoutedEventArgs e)
        {
            // Posting FALSE asks listeners of this notification to treat the web-socket service as
            // stopped; the Online item posts TRUE instead.
            com.nortetor.cordage.notificationcenter.NotificationCenter.defaultCenter().postNotification(com.nortetor.cordage.readycloud.websocket.notifications.WebSocketNotifications.WebSocketServiceStateChangedNotification, java.lang.Boolean.FALSE);
        }

        private void MenuItem_Online_OnClick(object sender, RoutedEventArgs e)
        {
            com.nortetor.cordage.notificationcenter.NotificationCenter.defaultCenter().postNotification(com.nortetor.cordage.readycloud.websocket.notifications.WebSocketNotifications.WebSocketServiceStateChangedNotification, java.lang.Boolean.TRUE);
        }
    }
}

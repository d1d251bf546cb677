/* A plain stand-in for the iOS player's native plug-in (no device, no App Store):
 * each function the game calls through DllImport("__Internal") prints the call. */
#include <stdio.h>

static void say(const char *call, const char *a, const char *b)
{
	if (b)
		printf("[ios] %s(\"%s\", \"%s\")\n", call, a ? a : "", b);
	else if (a)
		printf("[ios] %s(\"%s\")\n", call, a);
	else
		printf("[ios] %s()\n", call);
	fflush(stdout);
}

void _startup(void) { say("_startup", NULL, NULL); }
void _ShowWainingBox(const char *title, const char *text) { say("_ShowWainingBox", title, text); }
void _openAppaleShop(const char *appid) { say("_openAppaleShop", appid, NULL); }
void _showAllAppaleShop(const char *developName) { say("_showAllAppaleShop", developName, NULL); }
void _goToAppStoreRate(const char *appId) { say("_goToAppStoreRate", appId, NULL); }

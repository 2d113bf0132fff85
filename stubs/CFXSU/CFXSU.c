/* Stand-in for CFXSU.dll, the licence machinery the installer and the data layer call (entry points cu, cv, cw,
   cx as Norletia.InstallerForm declares them). It issues no key and yields no machine code: every call answers an
   empty text, so the licence check refuses. The returned text is freed by the caller (LPStr). */
#include <stdlib.h>
#include <string.h>

char *cu(void *primaryCode, void *secondaryCode) { return strdup(""); }
char *cv(void) { return strdup(""); }
char *cw(void) { return strdup(""); }
char *cx(void) { return strdup(""); }
